/*
 * Searches Quizlet and imports a chosen card set. A search term runs a manager's background
 * worker, and its completion fills the result list. OK starts a second worker for the selected
 * set; its progress feeds the percentage, and the base class adds the downloaded cards to the
 * chosen category and closes. The constructor shows the dialog modally and returns only after it
 * closes.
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
    /// Controls the Quizlet import dialog
    /// </summary>
    public class ImportQuizletController : ImportController<ImportQuizletView, ImportWebViewModel<QuizletSearchDetails>>
    {
        public ImportQuizletController(Window owner)
            : base(owner)
        {
            // Starts with the busy indicator hidden and set to indeterminate, as used while
            // searching.
            ViewModel.IsBusy = Visibility.Collapsed;
            ViewModel.IsIndeterminate = true;
            View.ShowDialog();
        }

        public override ImportQuizletView CreateView()
        {
            return new ImportQuizletView();
        }

        public override ImportWebViewModel<QuizletSearchDetails> CreateViewModel()
        {
            ImportWebViewModel<QuizletSearchDetails> vm = new ImportWebViewModel<QuizletSearchDetails>();
            InitializeViewModel(vm);
            vm.SearchTermSubmitEvent += new EventHandler(vm_SearchTermSubmitEvent);
            vm.DetailsEvent += new EventHandling.WebsiteEventHandler(vm_DetailsEvent);
            return vm;
        }

        protected override void vm_Ok(object sender, EventArgs e)
        {
            QuizletSearchDetails selectSet = ViewModel.SelectedSearchResult;
            // OK does nothing until a search result is selected.
            if (selectSet != null)
            {
                ViewModel.IsBusy = Visibility.Visible;
                // Switches to a percentage bar, blocks closing and clears IsValidationSuccessful
                // while the set downloads.
                ViewModel.IsIndeterminate = false;
                ViewModel.IsClosingEnabled = false;
                ViewModel.IsValidationSuccessful = false;
                QuizletManager manager = new QuizletManager();
                manager.QuizletWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(cardset_RunWorkerCompleted);
                manager.QuizletWorker.ProgressChanged += new ProgressChangedEventHandler(cardset_ProgressChanged);
                manager.GetCardset(selectSet.id.ToString());
            }
        }

        void vm_DetailsEvent(object sender, string id)
        {
            // Opens the set's page in the default browser.
            Process.Start(string.Format("https://quizlet.com/{0}/", id));
        }

        void vm_SearchTermSubmitEvent(object sender, EventArgs e)
        {
            ViewModel.IsBusy = Visibility.Visible;
            QuizletManager manager = new QuizletManager();
            // No progress handler is attached, so the bar stays indeterminate while searching.
            manager.QuizletWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(searchTermSubmit_RunWorkerCompleted);
            manager.GetSearchResults(ViewModel.SearchSubject);
        }

        private void searchTermSubmit_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            QuizletSearchObject response = e.Result as QuizletSearchObject;
            // If the response is missing or of another type, the old results stay; the busy
            // indicator is hidden either way.
            if (response != null)
            {
                ViewModel.SearchResults = new ObservableCollection<QuizletSearchDetails>(response.sets);
            }
            ViewModel.IsBusy = Visibility.Collapsed;
        }
    }
}
