/*
 * LetterCoordinate is a value pair of column X and row Y whose equality compares both numbers. It
 * supports == and != and gives equal hashes for equal coordinates, so it can serve as a hash key.
 */
using System;
using BlitzFramework.Presentation;
using System.Diagnostics;

namespace BlitzCards.Data.WordPuzzle
{
    [DebuggerDisplay("(Row {Y},Column {X})")]
    public struct LetterCoordinate
    {
        public int X;
        public int Y;

        public LetterCoordinate(int x, int y)
        {
            X = x;
            Y = y;
        }

        public static bool operator ==(LetterCoordinate coord1, LetterCoordinate coord2)
        {
            return coord1.Equals(coord2);
        }

        public static bool operator !=(LetterCoordinate coord1, LetterCoordinate coord2)
        {
            return !coord1.Equals(coord2);
        }

        public override int GetHashCode()
        {
            // Equal coordinates always hash alike; for example, (2,3) and (3,2) both give 5 and
            // are then told apart by Equals.
            return X.GetHashCode() + Y.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is LetterCoordinate)
            {
                LetterCoordinate other = (LetterCoordinate)obj;
                return other.X == X && other.Y == Y;
            }
            else
            {
                // Any other object, including null, goes to ValueType.Equals, which returns false
                // unless the object has the same type.
                return base.Equals(obj);
            }
        }
    }
}
