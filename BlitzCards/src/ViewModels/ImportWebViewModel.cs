/*
 * Extends the import dialog model with a search over results of type T. The search command raises
 * SearchTermSubmitEvent so a listener can run the query with SearchSubject and fill SearchResults,
 * and the details command forwards an id through DetailsEvent. OK also needs a chosen result, so
 * that setter re-queries OkCmd.
 */
using System;
using System.Collections.ObjectModel;
using BlitzCards.Data.Other.CoboCards;
using BlitzCards.EventHandling;
using BlitzFramework.Command;

namespace BlitzCards.ViewModels
{
    /// <summary>
    /// The model of an import from a card-exchange service: the search, its results and the chosen set.
    /// </summary>
    public class ImportWebViewModel<T> : ImportViewModel where T : SearchObject
    {
        public event EventHandler SearchTermSubmitEvent;
        public event WebsiteEventHandler DetailsEvent;

        public DelegateCommand SearchCmd { get; private set; }
        public DelegateCommand DetailsCmd { get; private set; }

        public ImportWebViewModel()
        {
            SearchCmd = new DelegateCommand(OnSearch);
            DetailsCmd = new DelegateCommand(OnDetails);
        }

        private void OnSearch(object commandParameter)
        {
            if (SearchTermSubmitEvent != null)
                SearchTermSubmitEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises DetailsEvent with the id the view hands over (the selected set's id).
        /// </summary>
        private void OnDetails(object commandParameter)
        {
            // Nothing is raised without a selected result, whatever id the view passes.
            if (DetailsEvent != null && SelectedSearchResult != null)
                DetailsEvent(this, Convert.ToString(commandParameter));
        }

        public override bool OnCanOk(object commandParameter)
        {
            // Adds to the base rule: validation passed and a category chosen, and now also a
            // search result chosen; any one missing disables OK.
            return base.OnCanOk(commandParameter) && SelectedSearchResult != null;
        }

        private string searchSubject;
        public string SearchSubject
        {
            get { return searchSubject; }
            set { searchSubject = value; OnPropertyChanged("SearchSubject"); }
        }

        private ObservableCollection<T> searchResults;
        public ObservableCollection<T> SearchResults
        {
            get { return searchResults; }
            // Replacing the whole collection raises the change notice, so bindings switch to the
            // new results.
            set { searchResults = value; OnPropertyChanged("SearchResults"); }
        }

        private T selectedSearchResult;
        public T SelectedSearchResult
        {
            get { return selectedSearchResult; }
            set { selectedSearchResult = value; OnPropertyChanged("SelectedSearchResult"); OkCmd.RaiseCanExecuteChanged(); }
        }
    }
}
