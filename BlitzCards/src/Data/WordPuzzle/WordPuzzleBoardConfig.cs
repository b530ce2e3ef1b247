using System.Collections.Generic;
using System.Windows.Controls;

namespace BlitzCards.Data.WordPuzzle
{
    /// <summary>
    /// What a puzzle is made of: its size, the directions allowed, the casing of the letters and the words.
    /// </summary>
    public class WordPuzzleBoardConfig
    {
        public bool AllowDiagonal { get; set; }
        public bool AllowBackwards { get; set; }
        public CharacterCasing CharacterCasing { get; set; }
        public bool IsSquare { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public List<Word> Words { get; private set; }

        public WordPuzzleBoardConfig()
        {
            Words = new List<Word>();
        }
    }
}
