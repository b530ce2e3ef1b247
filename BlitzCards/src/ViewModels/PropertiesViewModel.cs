using BlitzFramework.Presentation;

namespace BlitzCards.ViewModels
{
    /// <summary>
    /// The card set's metadata as the properties dialog edits it.
    /// </summary>
    public class PropertiesViewModel : DialogViewModel
    {
        public string Summary { get; set; }
        public string CreatedBy { get; set; }
        public string ModifiedBy { get; set; }
        public bool CanEdit { get; set; }

        /// <summary>
        /// Only the set's author may change who wrote it and whether others may edit it.
        /// </summary>
        public bool IsAuthor { get; set; }
    }
}
