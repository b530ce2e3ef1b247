/*
 * Gives the shapes into which the FlashcardExchange JSON answers are read: a card set with its
 * flashcards, and a search result listing sets. Each [DataMember] has no Name, so it binds to the
 * JSON field spelled like the property, and renaming a property changes which field it reads. Only
 * the search details derive from SearchObject, the base the import dialogs list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BlitzCards.Data.Other.CoboCards;

namespace BlitzCards.Data.Other
{
    /// <summary>
    /// A FlashcardExchange card set with its cards (get_card_set).
    /// </summary>
    [DataContract]
    public class FlashcardExchangeRootObject
    {
        /// <summary>
        /// The set sits under "results", one level below the root of the answer.
        /// </summary>
        [DataMember]
        public FlashcardExchangeCardSet results { get; set; }
    }

    [DataContract]
    public class FlashcardExchangeCardSet
    {
        /// <summary>
        /// The set's cards as question and answer texts. Each card may also carry image and audio
        /// URLs for either side.
        /// </summary>
        [DataMember]
        public List<FlashcardExchangeCard> flashcards { get; set; }
    }

    [DataContract]
    public class FlashcardExchangeCard
    {
        [DataMember]
        public string question { get; set; }

        [DataMember]
        public string answer { get; set; }

        [DataMember]
        public string question_image_url { get; set; }

        [DataMember]
        public string answer_image_url { get; set; }

        [DataMember]
        public string question_audio_url { get; set; }

        [DataMember]
        public string answer_audio_url { get; set; }
    }

    /// <summary>
    /// The answer of a FlashcardExchange search (search).
    /// </summary>
    [DataContract]
    public class FlashcardExchangeSearchObject
    {
        [DataMember]
        public FlashcardExchangeSearchResults results { get; set; }
    }

    [DataContract]
    public class FlashcardExchangeSearchResults
    {
        [DataMember]
        public List<FlashcardExchangeSearchDetails> sets { get; set; }
    }

    /// <summary>
    /// Search results hold only a summary of each set, not its cards.
    /// </summary>
    [DataContract]
    public class FlashcardExchangeSearchDetails : SearchObject
    {
        [DataMember]
        public long card_set_id { get; set; }

        [DataMember]
        public string title { get; set; }

        [DataMember]
        public string user_login { get; set; }

        /// <summary>
        /// The card count as the search reports it, known before the set is fetched.
        /// </summary>
        [DataMember]
        public int flashcard_count { get; set; }
    }
}
