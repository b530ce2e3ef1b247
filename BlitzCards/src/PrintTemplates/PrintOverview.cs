using System.Windows.Documents;

using BlitzPrint;

namespace BlitzCards.PrintTemplates
{
  /// <summary>
  /// The overview print: the set's categories, each with its cards.
  /// </summary>
  public class PrintOverview : IPrintable
  {
    private Overview document;

    public void GenerateDocumentData()
    {
      document = new Overview();
      document.InitializeComponent();
      document.Kategorien.ItemsSource = SystemContainer.DataManager.Categories;
    }

    public FlowDocument GetDocument()
    {
      return document;
    }
  }
}
