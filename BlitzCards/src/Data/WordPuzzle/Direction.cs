/*
 * Flags enum built on four single-bit directions; the diagonals, aliases and axis masks are OR
 * combinations of them, so HasFlag tests work.
 */
using System;

namespace BlitzCards.Data.WordPuzzle
{
    [Flags]
    public enum Direction
    {
        None = 0x00,
        LeftToRight = 0x01,
        RightToLeft = 0x02,
        UpDown = 0x04,
        DownUp = 0x08,
        /// <summary>
        /// Diagonals set one horizontal and one vertical bit: 0x01 | 0x04 = 0x05.
        /// </summary>
        UpLeftToDownRight = LeftToRight | UpDown,
        UpRightToDownLeft = RightToLeft | UpDown,
        DownLeftToUpRight = LeftToRight | DownUp,
        DownRightToUpLeft = RightToLeft | DownUp,

        Right = LeftToRight,
        Left = RightToLeft,
        Down = UpDown,
        Up = DownUp,

        Horizontal = LeftToRight | RightToLeft,
        Vertical = UpDown | DownUp
    }
}
