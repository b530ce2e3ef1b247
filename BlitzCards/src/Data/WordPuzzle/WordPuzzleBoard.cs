using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace BlitzCards.Data.WordPuzzle
{
    /// <summary>
    /// A letter grid in which the words of a config are hidden; the tiles no word covers get random
    /// letters of those the board was built with.
    /// </summary>
    public class WordPuzzleBoard
    {
        private static readonly Random random = new Random();
        private readonly List<char> letters;

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>The tiles row by row: the tile at (x, y) is Tiles[y * Width + x].</summary>
        public List<LetterTile> Tiles { get; private set; }

        public ObservableCollection<WordPlacement> Words { get; private set; }

        public event EventHandler IsSolvedChanged;
        public event EventHandler PuzzleCompleted;

        public WordPuzzleBoard(IEnumerable<char> letters)
        {
            this.letters = letters.ToList();
            Tiles = new List<LetterTile>();
            Words = new ObservableCollection<WordPlacement>();
        }

        /// <summary>
        /// Lays out a new puzzle: each word of the config, reduced to its letters, goes to a random place
        /// where it fits (inside the board, crossing only equal letters); a word that fits nowhere is left out.
        /// </summary>
        public void Reset(WordPuzzleBoardConfig config)
        {
            Width = config.Width;
            Height = config.IsSquare ? config.Width : config.Height;
            Tiles = Enumerable.Range(0, Width * Height).Select(i => new LetterTile(this) { IsBlank = true }).ToList();
            Words.Clear();

            List<Direction> directions = new List<Direction> { Direction.Right, Direction.Down };
            if (config.AllowDiagonal)
                directions.Add(Direction.UpLeftToDownRight);
            if (config.AllowBackwards)
                directions.AddRange(new[] { Direction.Left, Direction.Up });
            if (config.AllowDiagonal && config.AllowBackwards)
                directions.AddRange(new[] { Direction.UpRightToDownLeft, Direction.DownLeftToUpRight, Direction.DownRightToUpLeft });

            foreach (Word word in config.Words)
            {
                word.Text = new string(word.Text.Where(char.IsLetter).Select(c => ToCase(c, config.CharacterCasing)).ToArray());
                if (word.Text.Length == 0)
                    continue;

                List<WordPlacement> places = (from direction in directions
                                              from y in Enumerable.Range(0, Height)
                                              from x in Enumerable.Range(0, Width)
                                              let place = new WordPlacement(word, new LetterCoordinate(x, y), direction, this)
                                              where Fits(place)
                                              select place).ToList();
                if (places.Count == 0)
                    continue;

                WordPlacement placement = places[random.Next(places.Count)];
                for (int i = 0; i < word.Text.Length; i++)
                {
                    LetterTile tile = GetTile(placement.GetPosition(i));
                    tile.Letter = word.Text[i].ToString();
                    tile.IsBlank = false;
                }
                placement.PropertyChanged += placement_PropertyChanged;
                Words.Add(placement);
            }

            // With no letters at all (then no word was placed either) the free tiles stay blank.
            foreach (LetterTile tile in Tiles.Where(t => t.IsBlank && letters.Count > 0))
                tile.Letter = ToCase(letters[random.Next(letters.Count)], config.CharacterCasing).ToString();
        }

        private bool Fits(WordPlacement place)
        {
            for (int i = 0; i < place.Word.Text.Length; i++)
            {
                LetterCoordinate position = place.GetPosition(i);
                if (position.X < 0 || position.Y < 0 || position.X >= Width || position.Y >= Height)
                    return false;
                LetterTile tile = GetTile(position);
                if (!tile.IsBlank && tile.Letter != place.Word.Text[i].ToString())
                    return false;
            }
            return true;
        }

        private LetterTile GetTile(LetterCoordinate position)
        {
            return Tiles[position.Y * Width + position.X];
        }

        private static char ToCase(char letter, CharacterCasing casing)
        {
            if (casing == CharacterCasing.Upper)
                return char.ToUpper(letter);
            if (casing == CharacterCasing.Lower)
                return char.ToLower(letter);
            return letter;
        }

        private void placement_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsSolved")
                return;

            if (IsSolvedChanged != null)
                IsSolvedChanged(sender, EventArgs.Empty);
            if (Words.All(w => w.IsSolved) && PuzzleCompleted != null)
                PuzzleCompleted(this, EventArgs.Empty);
        }
    }
}
