/*
 * Delegate signature that passes the sender and the search term string.
 */
namespace BlitzCards.ViewModels
{
    public delegate void SearchEventHandler(object sender, string searchTerm);
}
