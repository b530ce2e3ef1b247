using System;
using System.Collections.Generic;
using System.Linq;
using BlitzCards.Data;

namespace BlitzCards.Manager
{
    /// <summary>
    /// Deals the cards of a test.
    /// </summary>
    public class TestManager
    {
        private List<Card> cards;
        private Random random = new Random();

        public TestManager(IEnumerable<Card> cards)
        {
            this.cards = cards.ToList();
        }

        /// <summary>
        /// Every card once, in random order.
        /// </summary>
        public List<Card> GetRandomCardList()
        {
            return cards.OrderBy(card => random.Next()).ToList();
        }

        /// <summary>
        /// The given card first, then count - 1 other cards at random, none twice.
        /// </summary>
        public List<Card> GetCardList(int count, Card card)
        {
            List<Card> result = new List<Card> { card };
            result.AddRange(cards.Where(other => other != card).OrderBy(other => random.Next()).Take(count - 1));
            return result;
        }
    }
}
