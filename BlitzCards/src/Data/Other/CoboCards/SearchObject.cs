namespace BlitzCards.Data.Other.CoboCards
{
    /// <summary>
    /// Base of the sets that a card-exchange search returns (CoboCards, Quizlet, FlashcardExchange);
    /// the import dialogs list them.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public abstract class SearchObject
    {
    }
}
