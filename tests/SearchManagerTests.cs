/*
 * Checks SearchManager.FilterItem: a card passes when its front or back contains the search text.
 * The second constructor argument makes the match ignore case, and the third restricts it to the
 * start of a side.
 */
using BlitzCards.Data;
using BlitzCards.Manager;
using Xunit;

namespace BlitzCards.Tests
{
    public class SearchManagerTests
    {
        /// <summary>
        /// Builds a card with only its two sides set.
        /// </summary>
        private static Card Card(string front, string back)
        {
            return new Card { Front = front, Back = back };
        }

        [Fact]
        public void MatchesFrontOrBack()
        {
            SearchManager search = new SearchManager("dog", false, false);
            Assert.True(search.FilterItem(Card("hot dog", "heißer Hund")));
            Assert.True(search.FilterItem(Card("Hund", "dog")));
            Assert.False(search.FilterItem(Card("cat", "Katze")));
        }

        [Fact]
        public void IgnoreCaseOnAndOff()
        {
            Assert.True(new SearchManager("DOG", true, false).FilterItem(Card("Dog", "Hund")));
            Assert.False(new SearchManager("DOG", false, false).FilterItem(Card("Dog", "Hund")));
        }

        [Fact]
        public void StartsWithOnAndOff()
        {
            Assert.True(new SearchManager("do", false, true).FilterItem(Card("dog", "Hund")));
            // With the start-only flag, "og" fails on "dog" even though it occurs inside it, as
            // the next line shows without the flag.
            Assert.False(new SearchManager("og", false, true).FilterItem(Card("dog", "Hund")));
            Assert.True(new SearchManager("og", false, false).FilterItem(Card("dog", "Hund")));
        }
    }
}
