/*
 * Delegate signature that passes the sender and an int percent value.
 */
namespace BlitzCards.EventHandling
{
    public delegate void OpenProgressChangedEventHandler(object sender, int percent);
}
