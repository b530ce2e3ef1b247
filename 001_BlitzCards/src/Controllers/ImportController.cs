using System;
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
            ViewModel.Categories = SystemContainer.DataManager.Categories;
        }

        public ImportViewModel InitializeViewModel(ImportViewModel vm)
        {
            vm.Ok += new EventHandler(vm_Ok);
            vm.Cancel += new EventHandler(vm_Cancel);
            vm.NewCategory += new EventHandler(vm_NewCategory);

            return vm;
        }

        private void vm_NewCategory(object sender, EventArgs e)
        {
            CategoryEditorController CategoryEditorController = new CategoryEditorController(View);
            CardCategory newCategory = CategoryEditorController.ShowEditor();

            if (newCategory != null)
            {
                ViewModel.Categories.Add(newCategory);
                ViewModel.SelectedCategory = newCategory;
                HasImported = true;
            }
        }

        protected abstract void vm_Ok(object sender, EventArgs e);

        private void vm_Cancel(object sender, EventArgs e)
        {
            View.Close();
        }

        public bool HasImported { get; set; }
    }
}
