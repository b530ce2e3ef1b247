/*
 * Holds an import dialog's state for binding: the category list and choice, the busy indicator and
 * percentage of a running download, and whether closing is allowed. OK is enabled only while
 * validation holds and a category is chosen, so the setters of both re-query OkCmd. The
 * new-category command only raises NewCategory and leaves creating the category to whoever
 * listens.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using BlitzCards.Data;
using BlitzFramework.Command;
using BlitzFramework.Presentation;

namespace BlitzCards.ViewModels
{
    /// <summary>
    /// The import dialogs' model: the target category, the progress of a download and OK/Cancel.
    /// </summary>
    public class ImportViewModel : DialogViewModel
    {
        public event EventHandler NewCategory;

        public DelegateCommand NewCategoryCmd { get; private set; }

        public ImportViewModel()
        {
            NewCategoryCmd = new DelegateCommand(OnNewCategory);
        }

        private void OnNewCategory(object commandParameter)
        {
            // Without a listener the command does nothing.
            if (NewCategory != null)
                NewCategory(this, EventArgs.Empty);
        }

        public override bool OnCanOk(object commandParameter)
        {
            return IsValidationSuccessful && SelectedCategory != null;
        }

        private ObservableCollection<CardCategory> categories;
        public ObservableCollection<CardCategory> Categories
        {
            get { return categories; }
            set { categories = value; OnPropertyChanged("Categories"); }
        }

        private CardCategory selectedCategory;
        public CardCategory SelectedCategory
        {
            get { return selectedCategory; }
            set { selectedCategory = value; OnPropertyChanged("SelectedCategory"); OkCmd.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// A Visibility rather than a bool, so the busy indicator can bind to it directly; it
        /// starts Collapsed, hidden until a caller shows it.
        /// </summary>
        private Visibility isBusy = Visibility.Collapsed;
        public Visibility IsBusy
        {
            get { return isBusy; }
            set { isBusy = value; OnPropertyChanged("IsBusy"); }
        }

        private bool isIndeterminate;
        public bool IsIndeterminate
        {
            get { return isIndeterminate; }
            set { isIndeterminate = value; OnPropertyChanged("IsIndeterminate"); }
        }

        private int percentage;
        public int Percentage
        {
            get { return percentage; }
            // Stored as given with no range check; IsIndeterminate stands for a progress without a
            // known value.
            set { percentage = value; OnPropertyChanged("Percentage"); }
        }

        /// <summary>
        /// Starts true, so the dialog may be closed until a caller clears it.
        /// </summary>
        private bool isClosingEnabled = true;
        public bool IsClosingEnabled
        {
            get { return isClosingEnabled; }
            set { isClosingEnabled = value; OnPropertyChanged("IsClosingEnabled"); }
        }

        private bool isValidationSuccessful = true;
        /// <summary>
        /// False while an import runs: OK is then disabled.
        /// </summary>
        public bool IsValidationSuccessful
        {
            get { return isValidationSuccessful; }
            // Raising CanExecuteChanged here makes OK re-evaluate OnCanOk as soon as an import
            // starts or ends.
            set { isValidationSuccessful = value; OnPropertyChanged("IsValidationSuccessful"); OkCmd.RaiseCanExecuteChanged(); }
        }
    }
}
