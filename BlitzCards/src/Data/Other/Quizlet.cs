/*
 * Gives the shapes into which Quizlet's JSON answers are read: a set with its terms, and a search
 * listing sets. Each [DataMember] takes its JSON field name from the property name. Only the
 * search details derive from SearchObject, the base the import dialogs list. The two search dates
 * arrive as Unix seconds and become DateTime values only once ConvertTimestamps has been called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BlitzCards.Data.Other.CoboCards;

namespace BlitzCards.Data.Other
{
    /// <summary>
    /// A Quizlet set with its terms (sets/{id}).
    /// </summary>
    [DataContract]
    public class QuizletRootObject
    {
        [DataMember]
        public List<QuizletTerm> terms { get; set; }
    }

    [DataContract]
    public class QuizletTerm
    {
        [DataMember]
        public string term { get; set; }

        [DataMember]
        public string definition { get; set; }

        /// <summary>
        /// Stays null when the JSON term carries no image object.
        /// </summary>
        [DataMember]
        public QuizletImage image { get; set; }
    }

    [DataContract]
    public class QuizletImage
    {
        [DataMember]
        public string url { get; set; }
    }

    /// <summary>
    /// The answer of a Quizlet search (search/sets).
    /// </summary>
    [DataContract]
    public class QuizletSearchObject
    {
        [DataMember]
        public List<QuizletSearchDetails> sets { get; set; }
    }

    [DataContract]
    public class QuizletSearchDetails : SearchObject
    {
        [DataMember]
        public long id { get; set; }

        [DataMember]
        public string title { get; set; }

        [DataMember]
        public string created_by { get; set; }

        [DataMember]
        public int term_count { get; set; }

        /// <summary>
        /// Seconds since the Unix epoch, as read from the JSON.
        /// </summary>
        [DataMember]
        public long created_date { get; set; }

        [DataMember]
        public long modified_date { get; set; }

        /// <summary>
        /// Not a [DataMember], so deserializing leaves it at default(DateTime) until
        /// ConvertTimestamps fills it.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Turns the Unix times (seconds since 1970, UTC) into local dates.
        /// </summary>
        public void ConvertTimestamps()
        {
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // For example, 90 gives one minute thirty seconds past the epoch in UTC, which
            // ToLocalTime then shifts to the machine's time zone.
            CreatedDate = epoch.AddSeconds(created_date).ToLocalTime();
            ModifiedDate = epoch.AddSeconds(modified_date).ToLocalTime();
        }
    }
}
