/*
 * Contract for a view that exposes the view model it is bound to.
 */
namespace BlitzFramework.Presentation
{
    public interface IView
    {
        IViewModel ViewModel { get; set; }
    }
}
