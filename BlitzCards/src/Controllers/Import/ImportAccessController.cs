/*
 * Imports an Access file into a category. The constructor shows the import dialog modally, so it
 * returns only after the dialog closes. On OK the user picks an .mdb or .accdb file, whose first
 * table the base class reads into cards.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using BlitzCards.Views;
using BlitzCards.ViewModels;

namespace BlitzCards.Controllers.Import
{
    /// <summary>
    /// Imports the rows of an Access database's first table into a category.
    /// </summary>
    public class ImportAccessController : ImportController<ImportView, ImportViewModel>
    {
        public ImportAccessController(Window owner)
            : base(owner)
        {
            View.ShowDialog();
        }

        public override ImportView CreateView()
        {
            return new ImportView();
        }

        public override ImportViewModel CreateViewModel()
        {
            return InitializeViewModel(new ImportViewModel());
        }

        protected override void vm_Ok(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Access (*.mdb;*.accdb)|*.mdb;*.accdb";
            // Cancelling the file dialog leaves the import dialog open for another try.
            if (dialog.ShowDialog(View) == true)
            {
                // The ACE OLE DB 12.0 provider opens both .mdb and .accdb files.
                ImportFirstTable(String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0}", dialog.FileName));
            }
        }
    }
}
