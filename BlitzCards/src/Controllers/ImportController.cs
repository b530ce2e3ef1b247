/*
 * Gives the plain ImportView a controller whose constructor shows it modally, so construction
 * returns only after the dialog closes. Cancel closes the dialog.
 */
using System;
using BlitzFramework.Presentation;
using BlitzCards.Views;
using BlitzCards.ViewModels;
using System.Windows;



namespace BlitzCards.Controllers
{
    public class ImportController : WindowControllerBase<ImportView, ImportViewModel>
    {
        public ImportController(Window owner) : base(owner) 
        {
            // ShowDialog blocks, so the constructor returns only after the dialog is closed.
            this.View.ShowDialog();
        }

        public override ImportView CreateView()
        {
            return new ImportView();
        }

        public override ImportViewModel CreateViewModel()
        {
            ImportViewModel vm = new ImportViewModel();

            vm.Ok += new EventHandler(vm_Ok);
            vm.Cancel += new EventHandler(vm_Cancel);
            
            return vm;
        }

        void vm_Cancel(object sender, EventArgs e)
        {
            View.Close();
        }

        void vm_Ok(object sender, EventArgs e)
        {
        }

    }
}
