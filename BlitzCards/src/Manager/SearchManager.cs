/*
 * Decides whether a Card matches a search term on its front or back side; FilterItem takes an
 * object so it can serve as a filter predicate. Matching is by substring, or by prefix when
 * startsWith is set. With ignoreCase, the term is lowercased once in the constructor and both
 * sides are lowercased for each card.
 */
using System;
using System.Linq;
using BlitzCards.Data;

namespace BlitzCards.Manager
{
    public class SearchManager
    {
        private bool startsWith { get; set; }
        private bool ignoreCase { get; set; }
        private string SearchTerm { get; set; }
        public SearchManager(string searchTerm, bool ignoreCase, bool startsWith)
        {
            SearchTerm = searchTerm;
            this.ignoreCase = ignoreCase;
            this.startsWith = startsWith;
            if (ignoreCase)
            {
                SearchTerm = searchTerm.ToLower();
            }
        }
        public bool FilterItem(object obj)
        {
            Card card = obj as Card;
            if (card == null)
                return false;

            // A null or empty term lets every Card through; objects that are not Cards have
            // already been rejected.
            if (SearchTerm == string.Empty || SearchTerm == null)
                return true;
            string front = card.Front;
            string back = card.Back;
            if (ignoreCase)
            {
                front = front != null ? front.ToLower() : null;
                back = back != null ? back.ToLower() : null;
            }
            //Evaluate Front and Back sides for filtering
            if (   ((front != null && (startsWith ? front.StartsWith(SearchTerm) : front.Contains(SearchTerm)))) ||
                   (back != null && (startsWith ? back.StartsWith(SearchTerm) : back.Contains(SearchTerm))))
            {
                return true;
            }
            else
                return false;

             
        }

    }

}
