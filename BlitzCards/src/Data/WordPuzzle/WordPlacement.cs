using System.Windows;
using BlitzFramework.Presentation;

namespace BlitzCards.Data.WordPuzzle
{
    /// <summary>
    /// A word laid on the board from its start position in one direction; its letter i lies i steps
    /// from the start, so the end position follows from the start, the direction and the word's length.
    /// </summary>
    public class WordPlacement : NotifyPropertyChanged
    {
        public Word Word { get; private set; }
        public LetterCoordinate StartPosition { get; private set; }
        public Direction Direction { get; set; }
        public WordPuzzleBoard Board { get; private set; }

        public WordPlacement(Word word, LetterCoordinate startPosition, Direction direction, WordPuzzleBoard board)
        {
            Word = word;
            StartPosition = startPosition;
            Direction = direction;
            Board = board;
        }

        public LetterCoordinate EndPosition
        {
            get { return GetPosition(Word.Text.Length - 1); }
        }

        public LetterCoordinate GetPosition(int index)
        {
            int dx = (Direction & Direction.LeftToRight) != 0 ? 1 : (Direction & Direction.RightToLeft) != 0 ? -1 : 0;
            int dy = (Direction & Direction.UpDown) != 0 ? 1 : (Direction & Direction.DownUp) != 0 ? -1 : 0;
            return new LetterCoordinate(StartPosition.X + index * dx, StartPosition.Y + index * dy);
        }

        // Centres of the first and the last tile, in tiles, for the line the view draws.
        public Point StartPoint
        {
            get { return new Point(StartPosition.X + 0.5, StartPosition.Y + 0.5); }
        }

        public Point EndPoint
        {
            get { return new Point(EndPosition.X + 0.5, EndPosition.Y + 0.5); }
        }

        private bool isSolved;
        public bool IsSolved
        {
            get { return isSolved; }
            set
            {
                if (isSolved == value)
                    return;
                isSolved = value;
                OnPropertyChanged("IsSolved");
            }
        }

        private bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private Visibility visibility = Visibility.Visible;
        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                OnPropertyChanged("Visibility");
            }
        }
    }
}
