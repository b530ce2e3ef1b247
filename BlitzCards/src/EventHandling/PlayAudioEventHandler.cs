/*
 * Delegate signature that passes the sender and a Card argument named audioCard.
 */
using BlitzCards.Data;

namespace BlitzCards.EventHandling
{
    public delegate void PlayAudioEventHandler(object sender, Card audioCard);
}
