/*
 * Checks TestManager's card lists over numbered cards: the random list is a reordering holding
 * every card exactly once, and GetCardList(count, card) returns count distinct cards led by the
 * given one.
 */
using System.Collections.Generic;
using System.Linq;
using BlitzCards.Data;
using BlitzCards.Manager;
using Xunit;

namespace BlitzCards.Tests
{
    public class TestManagerTests
    {
        private static List<Card> Cards(int count)
        {
            return Enumerable.Range(0, count).Select(i => new Card { Front = "front " + i, Back = "back " + i }).ToList();
        }

        [Fact]
        public void RandomCardListHoldsEachCardOnce()
        {
            List<Card> cards = Cards(8);
            List<Card> list = new TestManager(cards).GetRandomCardList();
            Assert.Equal(cards.Count, list.Count);
            // Single counts equal entries, so a card that is missing or appears twice fails.
            Assert.All(cards, card => Assert.Single(list, card));
        }

        [Fact]
        public void CardListStartsWithTheCardAndHoldsNoCardTwice()
        {
            List<Card> cards = Cards(5);
            List<Card> list = new TestManager(cards).GetCardList(3, cards[2]);
            Assert.Equal(3, list.Count);
            // Same checks the very instance, not just an equal card.
            Assert.Same(cards[2], list[0]);
            Assert.Equal(3, list.Distinct().Count());
        }
    }
}
