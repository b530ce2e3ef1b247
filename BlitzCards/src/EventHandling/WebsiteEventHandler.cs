/*
 * Delegate signature that passes the sender and a string id.
 */
namespace BlitzCards.EventHandling
{
    public delegate void WebsiteEventHandler(object sender, string id);
}
