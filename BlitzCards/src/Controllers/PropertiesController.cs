/*
 * Edits the open card set's summary, creator, modifier and edit permission in a modal dialog. The
 * view model is filled from the DataManager. OK writes the summary back always, and the other
 * fields only for the author. It then marks the main window's database as changed. The constructor
 * returns only after the dialog closes.
 */
using System;
using System.Windows;
using BlitzCards.Data;
using BlitzCards.ViewModels;
using BlitzCards.Views;
using BlitzFramework.Presentation;

namespace BlitzCards.Controllers
{
    /// <summary>
    /// Shows and edits the open card set's metadata.
    /// </summary>
    public class PropertiesController : WindowControllerBase<PropertiesView, PropertiesViewModel>
    {
        public PropertiesController(Window owner)
            : base(owner)
        {
            View.ShowDialog();
        }

        public override PropertiesView CreateView()
        {
            return new PropertiesView();
        }

        public override PropertiesViewModel CreateViewModel()
        {
            DataManager dataManager = SystemContainer.DataManager;
            PropertiesViewModel vm = new PropertiesViewModel();
            vm.Summary = dataManager.Summary;
            vm.CreatedBy = dataManager.CreatedBy;
            vm.ModifiedBy = dataManager.ModifiedBy;
            vm.CanEdit = dataManager.CanEdit;
            // The user counts as author when no creator is set yet or the creator equals the
            // registered name.
            vm.IsAuthor = String.IsNullOrEmpty(dataManager.CreatedBy) || dataManager.CreatedBy == Preferences.RegisterName;
            vm.Ok += vm_Ok;
            vm.Cancel += vm_Cancel;
            return vm;
        }

        void vm_Ok(object sender, EventArgs e)
        {
            DataManager dataManager = SystemContainer.DataManager;
            // The summary is saved for anyone; a non-author's changes to the other fields are
            // dropped.
            dataManager.Summary = ViewModel.Summary;
            if (ViewModel.IsAuthor)
            {
                dataManager.CreatedBy = ViewModel.CreatedBy;
                dataManager.ModifiedBy = ViewModel.ModifiedBy;
                dataManager.CanEdit = ViewModel.CanEdit;
            }
            ((MainViewModel)SystemContainer.MainWindow.ViewModel).IsChangedDatabase = true;
            View.Close();
        }

        void vm_Cancel(object sender, EventArgs e)
        {
            // Cancel closes without writing anything to the DataManager.
            View.Close();
        }
    }
}
