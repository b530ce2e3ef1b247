/*
 * Imports an Excel workbook into a category. The constructor shows the import dialog modally and
 * returns once it closes. On OK the user picks an .xls or .xlsx file, and the base class turns the
 * first worksheet's rows into cards.
 */
using System;
using System.Windows;
using Microsoft.Win32;
using BlitzCards.Views;
using BlitzCards.ViewModels;

namespace BlitzCards.Controllers.Import
{
    /// <summary>
    /// Imports the rows of an Excel file's first worksheet into a category.
    /// </summary>
    public class ImportExcelController : ImportController<ImportView, ImportViewModel>
    {
        public ImportExcelController(Window owner)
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
            dialog.Filter = "Excel (*.xls;*.xlsx)|*.xls;*.xlsx";
            if (dialog.ShowDialog(View) == true)
            {
                // HDR=NO reads the first row as data, so a heading row becomes a card too. IMEX=1
                // reads columns of mixed types as text.
                ImportFirstTable(String.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Extended Properties=\"Excel 12.0;HDR=NO;IMEX=1\"", dialog.FileName));
            }
        }
    }
}
