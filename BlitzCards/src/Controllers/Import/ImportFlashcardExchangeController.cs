/*
 * Searches FlashcardExchange and imports a chosen card set. A submitted search term runs a
 * manager's background worker, whose completion fills the result list. OK starts a second worker
 * for the selected set; its progress drives the progress bar, and its completion, handled in the
 * base class, adds the cards to the chosen category and closes the dialog. The constructor shows
 * the dialog modally and returns only after it closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using BlitzCards.Data;
using BlitzCards.Data.Other;
using BlitzCards.Manager;
using BlitzCards.ViewModels;
using BlitzCards.Views;

namespace BlitzCards.Controllers.Import
{
    /// <summary>
    /// Controls the FlashcardExchange import dialog
    /// </summary>
    public class ImportFlashcardExchangeController : ImportController<ImportFlashcardExchangeView, ImportWebViewModel<FlashcardExchangeSearchDetails>>
    {
        public ImportFlashcardExchangeController(Window owner)
            : base(owner)
        {
            // The busy indicator starts hidden and in indeterminate mode, the mode used while
            // searching.
            ViewModel.IsBusy = Visibility.Collapsed;
            ViewModel.IsIndeterminate = true;
            View.ShowDialog();
        }

        public override ImportFlashcardExchangeView CreateView()
        {
            return new ImportFlashcardExchangeView();
        }

        public override ImportWebViewModel<FlashcardExchangeSearchDetails> CreateViewModel()
        {
            ImportWebViewModel<FlashcardExchangeSearchDetails> vm = new ImportWebViewModel<FlashcardExchangeSearchDetails>();
            // Wires OK, Cancel and New Category before the search and details events are added.
            InitializeViewModel(vm);
            vm.SearchTermSubmitEvent += new EventHandler(vm_SearchTermSubmitEvent);
            vm.DetailsEvent += new EventHandling.WebsiteEventHandler(vm_DetailsEvent);
            return vm;
        }

        protected override void vm_Ok(object sender, EventArgs e)
        {
            FlashcardExchangeSearchDetails selectSet = ViewModel.SelectedSearchResult;
            // With no set selected, OK does nothing.
            if (selectSet != null)
            {
                ViewModel.IsBusy = Visibility.Visible;
                // During the download the bar shows a percentage. Closing the dialog is disabled
                // and IsValidationSuccessful is cleared until the worker finishes.
                ViewModel.IsIndeterminate = false;
                ViewModel.IsClosingEnabled = false;
                ViewModel.IsValidationSuccessful = false;
                FlashcardExchangeManager manager = new FlashcardExchangeManager();
                manager.FlashcardExchangeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(cardset_RunWorkerCompleted);
                manager.FlashcardExchangeWorker.ProgressChanged += new ProgressChangedEventHandler(cardset_ProgressChanged);
                // The set's numeric ID is passed as text.
                manager.GetCardset(selectSet.card_set_id.ToString());
            }
        }

        void vm_DetailsEvent(object sender, string id)
        {
            // Opens the set's page in the default browser.
            Process.Start(string.Format("http://www.flashcardexchange.com/flashcards/view/{0}", id));
        }

        void vm_SearchTermSubmitEvent(object sender, EventArgs e)
        {
            ViewModel.IsBusy = Visibility.Visible;
            // Only completion is handled, so the bar stays indeterminate during the search.
            FlashcardExchangeManager manager = new FlashcardExchangeManager();
            manager.FlashcardExchangeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(searchTermSubmit_RunWorkerCompleted);
            manager.GetSearchResults(ViewModel.SearchSubject);
        }

        private void searchTermSubmit_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FlashcardExchangeSearchObject response = e.Result as FlashcardExchangeSearchObject;
            // A result of another type, or null, leaves the previous results in place. The busy
            // indicator is hidden in every case.
            if (response != null)
            {
                ViewModel.SearchResults = new ObservableCollection<FlashcardExchangeSearchDetails>(response.results.sets);
            }
            ViewModel.IsBusy = Visibility.Collapsed;
        }
    }
}
