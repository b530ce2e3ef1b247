using System.Collections;
using System.Windows;
using System.Windows.Documents;

using BlitzPrint;
using BlitzCards.Data;

namespace BlitzCards.Controllers
{
    /// <summary>
    /// Shows the items, each drawn with the given template, under a heading of the title and their count
    /// in the print preview.
    /// </summary>
    public class PrintController : PrintableController
    {
        public PrintController(IEnumerable items, DataTemplate itemTemplate, string title, int count, Window owner)
            : base(owner)
        {
            View.Title = title;
            FlowDocument document = new FlowDocument(new Paragraph(new Run(title + " (" + count + ")")) { FontSize = 18, FontWeight = FontWeights.Bold });
            document.Blocks.Add(new ItemsContent { ItemTemplate = itemTemplate, ItemsSource = items });
            Preview(document, Preferences.IsRegistered, Preferences.WorkDir);
        }
    }
}
