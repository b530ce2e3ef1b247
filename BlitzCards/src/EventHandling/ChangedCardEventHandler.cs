/*
 * Delegate signature that passes the sender and an IdContainer and returns nothing.
 */
using BlitzCards.Data;
using BlitzCards.Data.Statistics;

namespace BlitzCards.EventHandling
{
    public delegate void ChangedCardEventHandler(object sender, IdContainer container);    
}
