using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;

using BlitzFramework.Presentation;
using BlitzPrint;
using BlitzCards.Data;
using BlitzCards.Views;

namespace BlitzCards.Controllers
{
    /// <summary>
    /// Shows a printable's document in the print preview, from which the user prints it.
    /// </summary>
    public class PrintableController : WindowControllerBase<PrintView, ViewModelBase>
    {
        private IPrintable printable;

        public PrintableController(IPrintable printable)
            : base(SystemContainer.MainWindow)
        {
            this.printable = printable;
        }

        protected PrintableController(Window owner)
            : base(owner)
        {
        }

        public override PrintView CreateView()
        {
            return new PrintView();
        }

        public override ViewModelBase CreateViewModel()
        {
            return new ViewModelBase();
        }

        public void PrintPreview(bool isRegistered, string workDir)
        {
            printable.GenerateDocumentData();
            Preview(printable.GetDocument(), isRegistered, workDir);
        }

        /// <summary>
        /// Lays the document out in A4 pages into an XPS file in the work folder and shows these pages until
        /// the preview is closed. The pages of an unregistered copy say so.
        /// </summary>
        protected void Preview(FlowDocument document, bool isRegistered, string workDir)
        {
            document.PagePadding = new Thickness(60);
            document.ColumnWidth = double.PositiveInfinity;
            DocumentPaginator paginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
            paginator.PageSize = new Size(793.7, 1122.5);
            if (!isRegistered)
                paginator = new UnregisteredPaginator(paginator);

            string file = Path.Combine(workDir, "print.xps");
            if (File.Exists(file))
                File.Delete(file);
            using (XpsDocument xps = new XpsDocument(file, FileAccess.ReadWrite))
            {
                // The templates' bindings are run by the dispatcher (DataBind priority): the pages are written after them.
                document.Dispatcher.Invoke(new Action(() => XpsDocument.CreateXpsDocumentWriter(xps).Write(paginator)), DispatcherPriority.ContextIdle);
                View.docViewer.Document = xps.GetFixedDocumentSequence();
                View.ShowDialog();
            }
        }

        /// <summary>
        /// Hands on the pages of another paginator, each with a note at its top that the copy is unregistered.
        /// </summary>
        private class UnregisteredPaginator : DocumentPaginator
        {
            private readonly DocumentPaginator paginator;

            public UnregisteredPaginator(DocumentPaginator paginator)
            {
                this.paginator = paginator;
            }

            public override DocumentPage GetPage(int pageNumber)
            {
                DocumentPage page = paginator.GetPage(pageNumber);
                DrawingVisual note = new DrawingVisual();
                using (DrawingContext context = note.RenderOpen())
                {
                    context.DrawText(new FormattedText(Helpers.LocalizeName("Print_Unregistered"), CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, new Typeface("Arial"), 14, Brushes.Red, 1.0), new Point(20, 20));
                }
                ContainerVisual visual = new ContainerVisual();
                visual.Children.Add(page.Visual);
                visual.Children.Add(note);
                return new DocumentPage(visual, page.Size, page.BleedBox, page.ContentBox);
            }

            public override bool IsPageCountValid
            {
                get { return paginator.IsPageCountValid; }
            }

            public override int PageCount
            {
                get { return paginator.PageCount; }
            }

            public override Size PageSize
            {
                get { return paginator.PageSize; }
                set { paginator.PageSize = value; }
            }

            public override IDocumentPaginatorSource Source
            {
                get { return paginator.Source; }
            }
        }
    }
}
