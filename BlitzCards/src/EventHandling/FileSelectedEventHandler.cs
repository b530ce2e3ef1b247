/*
 * Delegate signature that passes the sender and a file name string.
 */
namespace BlitzCards.EventHandling
{
    public delegate void FileSelectedEventHandler(object sender, string filename);
}
