namespace BlitzCards.Manager
{
    /// <summary>
    /// A card's statistics moved from one category to another, kept to be undone when the set is not saved.
    /// </summary>
    public class StatisticRollback
    {
        public string SourceCategory { get; private set; }
        public string DestinationCategory { get; private set; }
        public string CardID { get; private set; }

        public StatisticRollback(string sourceCategory, string destinationCategory, string cardID)
        {
            SourceCategory = sourceCategory;
            DestinationCategory = destinationCategory;
            CardID = cardID;
        }
    }
}
