namespace BlitzCards.Data.Statistics
{
    /// <summary>
    /// A category or card as the statistics window offers it for choice.
    /// </summary>
    public class IdContainer
    {
        public string ID { get; set; }
        public string Title { get; set; }
        public string ParentID { get; set; }
    }
}
