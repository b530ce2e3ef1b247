/*
 * Base view model for dialogs: its OK and Cancel commands raise the Ok and Cancel events, which
 * the dialog's owner handles. OnCanOk is both the OK command's CanExecute predicate and a guard
 * inside OnOk, so an override blocks confirming however the command is invoked.
 */
using System;
using BlitzFramework.Command;

namespace BlitzFramework.Presentation
{
    public class DialogViewModel : ViewModelBase
    {
        public event EventHandler Ok;
        public event EventHandler Cancel;

        public DelegateCommand OkCmd { get; private set; }
        public DelegateCommand CancelCmd { get; private set; }

        public DialogViewModel()
        {
            OkCmd = new DelegateCommand(OnOk, OnCanOk);
            CancelCmd = new DelegateCommand(OnCancel);
        }

        public virtual bool OnCanOk(object commandParameter)
        {
            return true;
        }

        protected virtual void OnOk(object commandParameter)
        {
            // Rechecked here because Execute can be called without CanExecute being asked first;
            // with no subscriber nothing happens.
            if (OnCanOk(commandParameter) && Ok != null)
                Ok(this, EventArgs.Empty);
        }

        protected virtual void OnCancel(object commandParameter)
        {
            if (Cancel != null)
                Cancel(this, EventArgs.Empty);
        }
    }
}
