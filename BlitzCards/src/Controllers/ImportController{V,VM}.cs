/*
 * Holds the shared logic of the import dialogs. The constructor gives the view model the
 * DataManager's categories. InitializeViewModel wires OK, Cancel and New Category, with OK left to
 * each subclass. File imports call ImportFirstTable, while web imports hook their background
 * workers to cardset_ProgressChanged and cardset_RunWorkerCompleted. HasImported records whether
 * anything was added, for callers to read after the modal dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Windows;
using BlitzCards.Data;
using BlitzCards.ViewModels;

namespace BlitzCards.Controllers
{
    public abstract class ImportController<V, VM> : BlitzFramework.Presentation.WindowControllerBase<V, VM>
         where V : BlitzFramework.Presentation.WindowViewBase
         where VM : ImportViewModel
    {
        public ImportController(Window owner)
            : base(owner)
        {
            // Categories are taken from SystemContainer.DataManager, so the list offered matches
            // the open card set.
            ViewModel.Categories = SystemContainer.DataManager.Categories;
        }

        /// <summary>
        /// Subclasses call this from CreateViewModel; it returns the same view model so the call
        /// can be chained.
        /// </summary>
        public ImportViewModel InitializeViewModel(ImportViewModel vm)
        {
            vm.Ok += new EventHandler(vm_Ok);
            vm.Cancel += new EventHandler(vm_Cancel);
            vm.NewCategory += new EventHandler(vm_NewCategory);

            return vm;
        }

        private void vm_NewCategory(object sender, EventArgs e)
        {
            // The category editor is owned by the import dialog, so it opens above it.
            CategoryEditorController categoryEditor = new CategoryEditorController(View);
            CardCategory newCategory = categoryEditor.ShowEditor();

            if (newCategory != null)
            {
                ViewModel.Categories.Add(newCategory);
                ViewModel.SelectedCategory = newCategory;
                // A new category counts as an import even if no cards follow.
                HasImported = true;
            }
        }

        protected abstract void vm_Ok(object sender, EventArgs e);

        /// <summary>
        /// Adds a card to the chosen category for each row of the file's first table (Excel: worksheet):
        /// first column front, second column back. Then closes the dialog.
        /// </summary>
        protected void ImportFirstTable(string connectionString)
        {
            try
            {
                using (OleDbConnection connection = new OleDbConnection(connectionString))
                {
                    connection.Open();
                    // The restriction array filters only on type "TABLE", which skips views and
                    // system tables.
                    DataTable tables = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    // Only the first listed table is read. With none, Rows[0] throws and the catch
                    // below reports it.
                    string table = (string)tables.Rows[0]["TABLE_NAME"];
                    // The brackets let table names with spaces or a trailing "$" (Excel sheets) be
                    // queried.
                    OleDbCommand command = new OleDbCommand("SELECT * FROM [" + table + "]", connection);
                    using (OleDbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Card card = new Card();
                            // Column 0 becomes the front and column 1 the back. Convert.ToString
                            // turns DBNull into an empty string.
                            card.Front = Convert.ToString(reader[0]);
                            card.Back = Convert.ToString(reader[1]);
                            // Example: "dog" and "Hund" give the header "dog - Hund".
                            card.Header = String.Format("{0} - {1}", card.Front, card.Back);
                            // With no category selected, this throws and the catch shows the
                            // error. Rows added before an error stay in the category.
                            ViewModel.SelectedCategory.Cards.Add(card);
                            HasImported = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} \n{1}", Helpers.LocalizeName("Error_UnspecifiedError"), ex.Message), Helpers.LocalizeName("Error_Caption_UnspecifiedError"), MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning before the close keeps the dialog open so the user can try again.
                return;
            }
            View.Close();
        }

        protected void cardset_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            ViewModel.Percentage = e.ProgressPercentage;
        }

        protected void cardset_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A null result adds nothing and leaves the dialog open.
            List<Card> importCards = (List<Card>)e.Result;
            if (importCards == null)
            {
                return;
            }
            CardCategory cat = ViewModel.SelectedCategory;
            foreach (var card in importCards)
            {
                cat.Cards.Add(card);
            }
            HasImported = true;
            /// Update progress bar
            ViewModel.IsIndeterminate = true;
            ViewModel.IsBusy = Visibility.Collapsed;
            ViewModel.IsClosingEnabled = true;
            View.Close();
        }

        private void vm_Cancel(object sender, EventArgs e)
        {
            View.Close();
        }

        /// <summary>
        /// True once any card or new category has been added.
        /// </summary>
        public bool HasImported { get; set; }
    }
}
