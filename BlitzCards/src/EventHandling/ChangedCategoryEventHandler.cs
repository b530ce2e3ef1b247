/*
 * Same signature as ChangedCardEventHandler: a sender plus an IdContainer, with no return value.
 */
using BlitzCards.Data;
using BlitzCards.Data.Statistics;

namespace BlitzCards.EventHandling
{
    public delegate void ChangedCategoryEventHandler(object sender, IdContainer container);    
}
