/*
 * Contract for a view model, which carries a settable view title.
 */
namespace BlitzFramework.Presentation
{
    public interface IViewModel
    {
        string ViewTitle { get; set; }
    }
}
