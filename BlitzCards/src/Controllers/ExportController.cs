/*
 * Abstract base for export dialog controllers. The constructor gives the view model the data
 * manager's category list. InitializeViewModel hooks the view model's Ok, Cancel and NewCategory
 * events and returns the same instance. Subclasses supply the Ok handler; Cancel closes the
 * window, and NewCategory opens a category editor and selects the category it creates.
 */
using System;
using BlitzCards.ViewModels;
using BlitzCards.Views;
using BlitzCards.Data;
using System.Windows;
using BlitzFramework.Presentation;

namespace BlitzCards.Controllers
{
    public abstract class ExportController<V, VM> : WindowControllerBase<V, VM> where
        V : WindowViewBase
        where VM : ExportViewModel
    {
        public ExportController(Window owner)
            : base(owner)
        {
            ViewModel.Categories = SystemContainer.DataManager.Categories;
        }
        public bool HasExported { get; set; }


        abstract protected void vm_Ok(object sender, EventArgs e);
        public ExportViewModel InitializeViewModel(ExportViewModel vm)
        {
            vm.Ok += vm_Ok;
            vm.Cancel += vm_Cancel;
            vm.NewCategory += vm_NewCategory;
            return vm;
        }

        /// <summary>
        /// Opens UI to create a new Cardset for Exporting
        /// </summary>
        void vm_NewCategory(object sender, EventArgs e)
        {
            var catController = new CategoryEditorController(View);
            var category = catController.ShowEditor();
            // A null result from ShowEditor leaves the list, the selection and HasExported
            // unchanged.
            if (category != null)
            {
                ViewModel.Categories.Add(category);
                ViewModel.SelectedCategory = category;
                HasExported = true;
            }
        }
        void vm_Cancel(object sender, EventArgs e)
        {
            View.Close();
        }
    }
}
