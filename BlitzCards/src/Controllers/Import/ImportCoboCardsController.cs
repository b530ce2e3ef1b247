/*
 * Runs a modal dialog that searches for web card sets and imports the one selected. A search term
 * from the view model starts a CoboCardsManager search, and its completion fills the result list.
 * OK starts a separate manager that fetches the chosen set by its id and reports progress back to
 * the same view model. Each request creates its own manager and hooks its worker, and IsBusy shows
 * the busy display while that work runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BlitzCards.Views;
using BlitzCards.ViewModels;
using BlitzCards.Data.Other.CoboCards;
using BlitzCards.Manager;
using BlitzCards.Data.Other.CoboCards.Search;
using BlitzCards.Data;
using System.Diagnostics;
using System.Windows;

namespace BlitzCards.Controllers.Import
{
    /// <summary>
    /// Controls the CoboCards import dialpos
    /// </summary>
    public class ImportCoboCardsController : ImportController<ImportCoboCardsView, ImportWebViewModel<rspCardsetsSet>>
    {
        /// <summary>
        /// Both flags must be set before ShowDialog, because that call blocks until the dialog
        /// closes.
        /// </summary>
        public ImportCoboCardsController(Window owner)
            : base(owner)
        {
            ViewModel.IsBusy = Visibility.Collapsed;
            // Searching reports no progress, so the bar stays indeterminate until an import
            // switches it to determinate.
            ViewModel.IsIndeterminate = true;
            /// Show View
            View.ShowDialog();
        }

        public override ImportCoboCardsView CreateView()
        {
            return new ImportCoboCardsView();
        }

        protected override void vm_Ok(object sender, EventArgs e)
        {
            rspCardsetsSet selectSet = ViewModel.SelectedSearchResult;
            if (selectSet != null)
            {
                ViewModel.IsBusy = Visibility.Visible;
                ViewModel.IsIndeterminate = false;
                // Closing and validation stay off while the download runs, so the dialog cannot be
                // left with a fetch half done.
                ViewModel.IsClosingEnabled = false;
                ViewModel.IsValidationSuccessful = false;
                // A fresh manager per request keeps these handlers off any worker already used for
                // a search.
                CoboCardsManager manager = new CoboCardsManager();
                manager.CoboCardsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(cardset_RunWorkerCompleted);
                manager.CoboCardsWorker.ProgressChanged += new ProgressChangedEventHandler(cardset_ProgressChanged);
                manager.GetCardset(selectSet.id);
            }
        }

        public override ImportWebViewModel<rspCardsetsSet> CreateViewModel()
        {
            ImportWebViewModel<rspCardsetsSet> vm = new ImportWebViewModel<rspCardsetsSet>();
            InitializeViewModel(vm);
            vm.SearchTermSubmitEvent += new EventHandler(vm_SearchTermSubmitEvent);
            vm.DetailsEvent += new EventHandling.WebsiteEventHandler(vm_DetailsEvent);
            return vm;
        }

        void vm_DetailsEvent(object sender, string id)
        {
            // The set id fills the only placeholder, and Process.Start opens the resulting page in
            // the default browser.
            string url = string.Format("http://www.CoboCards.com/flashcards/list/{0}", id);
            Process.Start(url);
        }

        void vm_SearchTermSubmitEvent(object sender, EventArgs e)
        {
            ViewModel.IsBusy = Visibility.Visible;
            CoboCardsManager manager = new CoboCardsManager();
            manager.CoboCardsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(searchTermSubmit_RunWorkerCompleted);
            manager.GetSearchResults(ViewModel.SearchSubject);
        }

        private void searchTermSubmit_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A result that is not an rsp leaves the earlier results unchanged; IsBusy is cleared
            // in either case.
            rsp response = e.Result as rsp;
            if (response != null)
            {
                /// Show results
                ViewModel.SearchResults = new System.Collections.ObjectModel.ObservableCollection<rspCardsetsSet>(response.cardsets.ToList());
            }
            ViewModel.IsBusy = Visibility.Collapsed;
        }
    }
}
