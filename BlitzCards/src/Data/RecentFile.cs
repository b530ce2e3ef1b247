/*
 * Wraps one file name string, set at construction and changeable afterward.
 */
namespace BlitzCards.Data
{
    public class RecentFile
    {
        public string Filename
        {
            get; set;
        }

        public RecentFile(string filename)
        {
            Filename = filename;
        }
    }
}
