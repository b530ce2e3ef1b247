/*
 * Checks that the web data classes map each service's responses, built from literal responses in
 * each service's shape. The JSON of two services is read with DataContractJsonSerializer and the
 * third service's XML with XmlSerializer. Each test reads one search response and one set response
 * and checks selected fields, including optional parts left out of the response, which must come
 * back null.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Serialization;
using BlitzCards.Data.Other;
using Xunit;
using CoboSearch = BlitzCards.Data.Other.CoboCards.Search.rsp;
using CoboSet = BlitzCards.Data.Other.CoboCards.Set.rsp;

namespace BlitzCards.Tests
{
    /// <summary>
    /// The web data classes read a search response and a set response of each service's shape.
    /// </summary>
    public class WebDataTests
    {
        static T Json<T>(string json)
        {
            // The JSON text is encoded as UTF-8 bytes because the serializer reads from a stream.
            return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(json)));
        }

        static T Xml<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void QuizletResponsesAreRead()
        {
            QuizletSearchObject search = Json<QuizletSearchObject>("{\"total_results\":1,\"sets\":[{\"id\":101,\"title\":\"French\"," +
                "\"created_by\":\"anna\",\"term_count\":2,\"created_date\":1262304000,\"modified_date\":1293840000}]}");
            QuizletSearchDetails details = search.sets[0];
            // ConvertTimestamps is called before CreatedDate and ModifiedDate are read. The Unix
            // seconds 1262304000 are 14610 days, which is 2010-01-01 00:00 UTC, and 1293840000
            // adds 365 days, giving 2011-01-01.
            details.ConvertTimestamps();
            Assert.Equal(101, details.id);
            Assert.Equal("French", details.title);
            Assert.Equal(2, details.term_count);
            // Compared after ToUniversalTime so the check doesn't depend on the machine's time
            // zone if the converted dates are local.
            Assert.Equal(new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc), details.CreatedDate.ToUniversalTime());
            Assert.Equal(new DateTime(2011, 1, 1, 0, 0, 0, DateTimeKind.Utc), details.ModifiedDate.ToUniversalTime());

            // The first term has no image field, and the second has an image object with an extra
            // width field that the reader passes over.
            QuizletRootObject set = Json<QuizletRootObject>("{\"id\":101,\"terms\":[{\"id\":1,\"term\":\"le chat\",\"definition\":\"the cat\"}," +
                "{\"id\":2,\"term\":\"le chien\",\"definition\":\"the dog\",\"image\":{\"url\":\"http://x/dog.jpg\",\"width\":10}}]}");
            Assert.Equal(2, set.terms.Count);
            Assert.Equal("le chat", set.terms[0].term);
            Assert.Equal("the cat", set.terms[0].definition);
            // A missing image gives null, not an empty object.
            Assert.Null(set.terms[0].image);
            Assert.Equal("http://x/dog.jpg", set.terms[1].image.url);
        }

        [Fact]
        public void FlashcardExchangeResponsesAreRead()
        {
            FlashcardExchangeSearchObject search = Json<FlashcardExchangeSearchObject>("{\"response_type\":\"ok\",\"results\":{\"sets\":" +
                "[{\"card_set_id\":103,\"title\":\"Capitals\",\"user_login\":\"geo\",\"flashcard_count\":4}]}}");
            FlashcardExchangeSearchDetails details = search.results.sets[0];
            Assert.Equal(103, details.card_set_id);
            Assert.Equal("Capitals", details.title);
            Assert.Equal("geo", details.user_login);
            Assert.Equal(4, details.flashcard_count);

            // answer_audio_url is present but empty while answer_image_url is missing; only the
            // missing one is asserted to be null.
            FlashcardExchangeRootObject set = Json<FlashcardExchangeRootObject>("{\"response_type\":\"ok\",\"results\":{\"card_set_id\":103," +
                "\"flashcards\":[{\"question\":\"France\",\"answer\":\"Paris\",\"question_image_url\":\"http://x/fr.png\",\"answer_audio_url\":\"\"}]}}");
            FlashcardExchangeCard card = set.results.flashcards[0];
            Assert.Equal("France", card.question);
            Assert.Equal("Paris", card.answer);
            Assert.Equal("http://x/fr.png", card.question_image_url);
            Assert.Null(card.answer_image_url);
        }

        [Fact]
        public void CoboCardsResponsesAreRead()
        {
            // XML attributes are read as strings, so the id and the card count are compared as
            // text.
            CoboSearch search = Xml<CoboSearch>("<rsp stat=\"ok\"><cardsets><set id=\"102\" title=\"Colours\" owner=\"pablo\" cards=\"5\"" +
                " relevance=\"3\" /></cardsets></rsp>");
            Assert.Equal("ok", search.stat);
            Assert.Equal("102", search.cardsets[0].id);
            // A set's ToString gives its title.
            Assert.Equal("Colours", search.cardsets[0].ToString());
            Assert.Equal("5", search.cardsets[0].cards);

            // The first card holds one image inside an images element and the second has none, so
            // its images array stays null.
            CoboSet set = Xml<CoboSet>("<rsp stat=\"ok\"><cards><card id=\"1\" title=\"rojo\" content=\"red\"><images>" +
                "<image path=\"a\" url=\"http://x/red.png\" /></images></card><card id=\"2\" title=\"azul\" content=\"blue\" /></cards></rsp>");
            Assert.Equal(2, set.cards.Length);
            Assert.Equal("rojo", set.cards[0].title);
            Assert.Equal("red", set.cards[0].content);
            Assert.Equal("http://x/red.png", set.cards[0].images[0].url);
            Assert.Null(set.cards[1].images);
        }
    }
}
