/*
 * Builds a printable word puzzle flow document bound to this object, whose LetterBoard feeds its
 * bindings. GenerateDocumentData must run first, or GetDocument returns null.
 */
using System.Windows.Documents;

using BlitzPrint;
using BlitzFramework.Presentation;
using BlitzCards.Data.WordPuzzle;

namespace BlitzCards.PrintTemplates
{
  public class PrintWordPuzzle : NotifyPropertyChanged, IPrintable
  {
    private WordPuzzle document;
    private WordPuzzleBoard letterBoard;
    public WordPuzzleBoard LetterBoard
    {
      get { return letterBoard; }
      set
      {
        letterBoard = value;
        OnPropertyChanged("LetterBoard");
      }
    }
    
    public void GenerateDocumentData()
    {
      document = new WordPuzzle();
      document.DataContext = this;      
      document.InitializeComponent();
      // This final assignment makes the DataContext this object even if the XAML sets its own.
      document.DataContext = this;
    }
    
    public FlowDocument GetDocument()
    {
      return document;
    }
  }
}
