using System.Windows.Documents;

namespace BlitzPrint
{
    /// <summary>
    /// Something that can be printed: it builds its document, then hands it out.
    /// </summary>
    public interface IPrintable
    {
        void GenerateDocumentData();

        FlowDocument GetDocument();
    }
}
