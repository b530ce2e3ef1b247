namespace BlitzCards.Data.WordPuzzle
{
    /// <summary>
    /// A word to hide in the puzzle, the two texts shown as its clue, and the card it comes from.
    /// </summary>
    public class Word
    {
        public string Text { get; set; }
        public string Clue { get; private set; }
        public string Hint { get; private set; }
        public Card Card { get; private set; }

        public Word(string text, string clue, string hint)
            : this(text, clue, hint, null)
        {
        }

        public Word(string text, string clue, string hint, Card card)
        {
            Text = text;
            Clue = clue;
            Hint = hint;
            Card = card;
        }
    }
}
