/*
 * Runs the main flashcard window: it builds the MainWindow and a MainViewModel, wires every ribbon
 * and view-model event to a handler here, and turns those events into edits of the shared card
 * data held by SystemContainer.DataManager. Opening and saving go through the shared
 * SystemContainer.XmlManager. Each handler attaches OpenFinished/SaveFinished and progress
 * listeners before starting the work, shows the busy overlay, and removes those listeners in the
 * matching finished handler. Test, learn and word-puzzle sessions swap a workspace into
 * ViewModel.TestView and restore the main screen when the session's cancel event fires. Closing
 * the window decides whether to save, roll back statistics or exit, and IsFinalSave links the
 * closing handlers to the save-finished handler.
 */
using BlitzCards.Data;
using BlitzCards.Manager;
using BlitzCards.ViewModels;
using BlitzCards.Views;
using BlitzFramework.Extensions;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.IO;
using BlitzCards.EventHandling;
using System.Diagnostics;
using BlitzPrint;
using BlitzCards.PrintTemplates;
using BlitzCards.Controllers.Import;
using System.Collections.ObjectModel;

namespace BlitzCards.Controllers
{
    /// <summary>
    /// Controller for MainWindow.
    /// </summary>
    public class MainController
    {
        #region Properties

        /// <summary>
        /// View model bound to View. Every handler here reads and writes it, so it must be set
        /// before any event can fire.
        /// </summary>
        public MainViewModel ViewModel;
        /// <summary>
        /// Main window this controller owns. Its SearchTextBox is read directly by several search
        /// paths.
        /// </summary>
        public MainWindow View;
        /// <summary>
        /// True when the process should end from xmlManager_SaveFinished rather than from
        /// View_Closed. View_Closing sets it after a save on exit, and ShowDialog sets it when the
        /// window throws.
        /// </summary>
        public bool IsFinalSave = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a new instance of the MainController class.
        /// </summary>
        public MainController()
        {
            // The view is built before the view model so its control events are hooked before the
            // view model exists. View.ViewModel is assigned right after.
            View = CreateView();
            ViewModel = CreateViewModel();
            View.ViewModel = ViewModel;
            // DataManager must be on the view model before RefreshView, which is the first refresh
            // to run.
            ViewModel.DataManager = SystemContainer.DataManager;
            ViewModel.RefreshView();

            SystemContainer.MainWindow = View;
            // Copies the recent-file list into a new List, so later updates replace
            // ViewModel.RecentFiles instead of changing this one.
            ViewModel.RecentFiles = SystemContainer.RecentFileManager.recentFiles.ToList();

            if (Preferences.IsRegistered)
            {
                SystemContainer.Preferences.RegisterVisibility = Visibility.Collapsed;
            }

            // Empty authorship fields are filled with the registered name. A file that already has
            // a creator keeps that value, which View_Closing and vm_NewEvent later compare against
            // the same name.
            if (String.IsNullOrEmpty(SystemContainer.DataManager.CreatedBy))
            {
                SystemContainer.DataManager.CreatedBy = Preferences.RegisterName;
            }

            if (String.IsNullOrEmpty(SystemContainer.DataManager.ModifiedBy))
            {
                SystemContainer.DataManager.ModifiedBy = Preferences.RegisterName;
            }

            // Runs after DataManager, authorship and recent files are in place, so the logic
            // refresh sees the final startup state.
            ViewModel.RefreshLogic();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the main window modally. Any exception that escapes it is reported in a localized
        /// error box together with the exception text, instead of being rethrown.
        /// </summary>
        public void ShowDialog()
        {
            try
            {
                View.ShowDialog();
            }
            catch (Exception e)
            {
                String message = Helpers.LocalizeName("Error_UnspecifiedError");
                String caption = Helpers.LocalizeName("Error_Caption_UnspecifiedError");
                MessageBox.Show(String.Format("{0} \n{1}", message, e.Message), caption, MessageBoxButton.OK, MessageBoxImage.Error);
                // With IsFinalSave set, View_Closed skips its own Environment.Exit, and a save
                // that finishes afterwards ends the process from xmlManager_SaveFinished.
                IsFinalSave = true;
            }
        }

        /// <summary>
        /// Creates the window and hooks search, drag-drop, double-click and close events to this
        /// controller before returning it.
        /// </summary>
        private MainWindow CreateView()
        {
            MainWindow view = new MainWindow();
            view.SearchTextBox.KeyUp += new System.Windows.Input.KeyEventHandler(SearchTextBox_KeyUp);
            view.CategoryView.Drop += new DragEventHandler(CategoryView_Drop);
            view.CategoryView.MouseDoubleClick += new MouseButtonEventHandler(CategoryView_MouseDoubleClick);
            view.Closing += new CancelEventHandler(View_Closing);
            view.Closed += new EventHandler(View_Closed);

            return view;
        }

        /// <summary>
        /// Double-clicking the category list runs the same path as the new-card command, but only
        /// when a category is selected, because vm_NewCardEvent reads SelectedCategory.
        /// </summary>
        void CategoryView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.SelectedCategory != null)
            {
                vm_NewCardEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Moves a dragged card into the category it was dropped on. GetDataFromItemsControl finds
        /// the item under the drop position, so dropping on empty space or on a non-category item
        /// does nothing.
        /// </summary>
        private void CategoryView_Drop(object sender, DragEventArgs e)
        {
            ItemsControl itemsControl = (ItemsControl)sender;

            //Unwrap data
            object data = itemsControl.GetDataFromItemsControl(e.GetPosition(itemsControl));
            if (data is CardCategory)
            {
                CardCategory category = (CardCategory)data;
                // A drop on the category the card already belongs to is ignored. The move also
                // needs both categories to share a CardStyle, because the two styles are edited
                // and printed with different views.
                if (category != ViewModel.SelectedCategory)
                {
                    //Check categorytypes
                    if (category.CardStyle == ViewModel.SelectedCategory.CardStyle)
                    {
                        Card card = (Card)e.Data.GetData(typeof(Card));
                        // The card is added to the target before it is removed from the source.
                        // SelectedCategory is still the source here, so its ID is the old category
                        // passed to ChangeCategory.
                        category.Cards.Add(card);
                        ViewModel.SelectedCategory.Cards.Remove(card);

                        StatisticsManager.ChangeCategory(ViewModel.SelectedCategory.ID, category.ID, card.ID);

                        ViewModel.IsChangedDatabase = true;
                    }
                }
            }
        }

        /// <summary>
        /// Applies or clears the card filter. A null or empty term removes the filter and hides the
        /// filter indicator. Any other term installs a SearchManager predicate built with the view
        /// model's ignore-case and starts-with options.
        /// </summary>
        private void Search(string searchTerm)
        {
            if (searchTerm != null && searchTerm != String.Empty && ViewModel.CardCollectionView != null)
            {
                SearchManager searchFilter = new SearchManager(searchTerm, ViewModel.IsSearchIgnoreCase, ViewModel.IsSearchStartsWith);
                ViewModel.CardCollectionView.Filter = searchFilter.FilterItem;
                ViewModel.SearchFilterVisibility = Visibility.Visible;
            }
            else
            {
                // With no category selected, CardCollectionView is null, so only the indicator is
                // hidden.
                if (ViewModel.CardCollectionView != null)
                {
                    ViewModel.CardCollectionView.Filter = null;
                }
                ViewModel.SearchFilterVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Filters again on every key release, using the ribbon text box's current text.
        /// </summary>
        void SearchTextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            String searchTerm = (sender as System.Windows.Controls.Ribbon.RibbonTextBox).Text;
            Search(searchTerm);
        }

        /// <summary>
        /// Creates the view model and subscribes one handler here to each of its command events. A
        /// view-model event without a subscription here has no effect from this controller.
        /// </summary>
        private MainViewModel CreateViewModel()
        {
            MainViewModel vm = new MainViewModel();
            vm.FileSelectedEvent += new FileSelectedEventHandler(vm_FileSelectedEvent);
            vm.NewEvent += new EventHandler(vm_NewEvent);
            vm.SaveEvent += new EventHandler(vm_SaveEvent);
            vm.SaveAsEvent += new EventHandler(vm_SaveAsEvent);
            vm.OpenEvent += new EventHandler(vm_OpenEvent);
            vm.NewCardEvent += new EventHandler(vm_NewCardEvent);
            vm.EditCardEvent += new EventHandler(vm_EditCardEvent);
            vm.DeleteCardEvent += new EventHandler(vm_DeleteCardEvent);
            vm.NewCategoryEvent += new EventHandler(vm_NewCategoryEvent);
            vm.EditCategoryEvent += new EventHandler(vm_EditCategoryEvent);
            vm.DeleteCategoryEvent += new EventHandler(vm_DeleteCategoryEvent);
            vm.PreferencesEvent += new EventHandler(vm_PreferencesEvent);
            vm.TestEvent +=new EventHandler(vm_TestEvent);
            vm.TrainingEvent += new TrainingEventHandler(vm_TrainingEvent);
            vm.WordPuzzleEvent += new EventHandler(vm_WordPuzzleEvent);
            vm.LearnEvent += new EventHandler(vm_LearnEvent);
            vm.PrintCardsEvent += new EventHandler(vm_PrintCardsEvent);
            vm.PrintOverviewEvent += new EventHandler(vm_PrintOverviewEvent);
            vm.ImportExcelEvent+=new EventHandler(vm_ImportExcelEvent);
            vm.ImportAccessEvent += new EventHandler(vm_ImportAccessEvent);
            vm.ImportCoboCardsEvent += new EventHandler(vm_ImportCoboCardsEvent);
            vm.ImportFlashcardExchangeEvent += new EventHandler(vm_ImportFlashcardExchangeEvent);
            vm.ImportQuizletEvent += new EventHandler(vm_ImportQuizletEvent);
            vm.InfoEvent += new EventHandler(vm_InfoEvent);
            vm.HelpEvent += new EventHandler(vm_HelpEvent);
            vm.StatisticEvent += new EventHandler(vm_StatisticEvent);
            vm.SelectedCategoryChangedEvent += new EventHandler(vm_SelectedCategoryChangedEvent);
            vm.TableViewEvent += new EventHandler(vm_TableViewEvent);
            vm.CardViewEvent += new EventHandler(vm_CardViewEvent);
            vm.RegisterEvent += new EventHandler(vm_RegisterEvent);
            vm.RemoveSearchEvent += new EventHandler(vm_RemoveSearchEvent);
            vm.WebsiteEvent += new EventHandler(vm_WebsiteEvent);
            vm.PropertiesEvent += new EventHandler(vm_PropertiesEvent);
            vm.SortCategoriesAscendingEvent += new EventHandler(vm_SortCategoriesAscendingEvent);
            vm.SortCategoriesDescendingEvent += new EventHandler(vm_SortCategoriesDescendingEvent);
            vm.SortCardsAscendingEvent += new EventHandler(vm_SortCardsAscendingEvent);
            vm.SortCardsDescendingEvent += new EventHandler(vm_SortCardsDescendingEvent);
            vm.SearchEvent += new SearchEventHandler(vm_SearchEvent);

            return vm;
        }

        /// <summary>
        /// Opens the properties dialog for the current set, owned by the main window.
        /// </summary>
        void vm_PropertiesEvent(object sender, EventArgs e)
        {
            new PropertiesController(View);
        }

        /// <summary>
        /// Starts a word puzzle on the selected category. The test area is shown and its workspace
        /// placed in TestView, and the main panel collapses until wpc_CancelTest runs.
        /// </summary>
        void vm_WordPuzzleEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ViewModel.TestVisibility = Visibility.Visible;

            WordPuzzleController wpc = new WordPuzzleController(ViewModel.SelectedCategory);
            wpc.CancelTest += new EventHandler(wpc_CancelTest);
            ViewModel.TestView = wpc.GetTestWorkspace();

            ViewModel.IsCollapsed = true;
        }

        /// <summary>
        /// Undoes what vm_WordPuzzleEvent set up. The handler is removed with a new delegate to the
        /// same method, which C# delegate equality treats as the one that was added. Unlike the
        /// test and learn cancels, this one does not clean statistics.
        /// </summary>
        void wpc_CancelTest(object sender, EventArgs e)
        {
            ViewModel.TestVisibility = Visibility.Collapsed;
            ViewModel.TestView = null;
            (sender as WordPuzzleController).CancelTest -= new EventHandler(wpc_CancelTest);
            ViewModel.IsCollapsed = false;
        }

        /// <summary>
        /// Each importer follows the same pattern: it is constructed over the main window, and only
        /// when it reports HasImported is the set marked changed and the logic refreshed. A
        /// cancelled import leaves the unsaved-changes flag alone.
        /// </summary>
        void vm_ImportCoboCardsEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ImportCoboCardsController ipc = new ImportCoboCardsController(View);
            if (ipc.HasImported == true)
            {
                ViewModel.IsChangedDatabase = true;
                ViewModel.RefreshLogic();
            }
        }

        void vm_ImportFlashcardExchangeEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ImportFlashcardExchangeController ipc = new ImportFlashcardExchangeController(View);
            if (ipc.HasImported == true)
            {
                ViewModel.IsChangedDatabase = true;
                ViewModel.RefreshLogic();
            }
        }

        /// <summary>
        /// Builds the overview print template and opens its preview, passing the registration state
        /// and the working directory to the preview.
        /// </summary>
        void vm_PrintOverviewEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            PrintOverview template = new PrintOverview();
            PrintableController pc = new PrintableController(template);
            pc.PrintPreview(Preferences.IsRegistered, Preferences.WorkDir);
        }

        void vm_ImportQuizletEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ImportQuizletController iqc = new ImportQuizletController(View);
            if (iqc.HasImported == true)
            {
                ViewModel.IsChangedDatabase = true;
                ViewModel.RefreshLogic();
            }
        }

        /// <summary>
        /// Opens a file picked from the recent-file list. If there are unsaved changes the user
        /// must answer Yes to discard them. A path that no longer exists ends the method quietly,
        /// with no message and no change to the recent list.
        /// </summary>
        public void vm_FileSelectedEvent(object sender, string filename)
        {
            RegisterManager.ValidateRegistration();

            MessageBoxResult result = MessageBoxResult.Yes;
            if (ViewModel.IsChangedDatabase == true)
            {
                string caption = Helpers.LocalizeName("Warning_Caption_DatabaseUnsaved");
                string message = Helpers.LocalizeName("Warning_DatabaseUnsaved");
                result = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            }

            if (result == MessageBoxResult.Yes)
            {
                XmlManager manager = SystemContainer.XmlManager;

                if (System.IO.File.Exists(filename) == true)
                {
                    manager.Filename = filename;
                }
                else
                {
                    return;
                }

                // Statistics are rolled back only after the target file is confirmed to exist, so
                // a missing file leaves the current set's statistics as they are.
                StatisticsManager.Rollback();

                manager.OpenFinished += new System.EventHandler(xmlManager_OpenFinished);
                manager.OpenProgressChanged += new OpenProgressChangedEventHandler(xmlManager_ProgressChanged);

                // Resets the progress bar and locks the main screen. xmlManager_OpenFinished
                // unlocks it and removes both listeners added just above.
                ViewModel.Percentage = 0;
                ViewModel.IsBusy = System.Windows.Visibility.Visible;
                ViewModel.IsMainScreenEnabled = false;

                manager.Open();

                // The file is added to the recent list after Open is called, whatever the outcome
                // of the load.
                ViewModel.RecentFiles = SystemContainer.RecentFileManager.Add(new RecentFile(filename));
            }
        }

        void vm_HelpEvent(object sender, EventArgs e)
        {
            // Opens the help file in the program directory through the shell's file association.
            Process.Start(SystemContainer.ProgramPath + "\\help.chm");
        }

        void vm_InfoEvent(object sender, EventArgs e)
        {
            InfoView infoView = new InfoView();
            infoView.Owner = View;
            infoView.ShowDialog();
        }

        void vm_WebsiteEvent(object sender, EventArgs e)
        {
            // Opens the product website through the shell's default handler.
            Process.Start("http://www.flashcard-maker.example");
        }

        void vm_RegisterEvent(object sender, EventArgs e)
        {
            new RegisterController(View);
        }

        /// <summary>
        /// Starts an empty set. The discard prompt appears only when there are unsaved changes and
        /// the set is editable or was created by the registered user. In every other case the
        /// changes are dropped without asking.
        /// </summary>
        void vm_NewEvent(object sender, EventArgs e)
        {
            MessageBoxResult result = MessageBoxResult.Yes;
            if (ViewModel.IsChangedDatabase == true)
            {
                if (SystemContainer.DataManager.CanEdit || SystemContainer.DataManager.CreatedBy == Preferences.RegisterName)
                {
                    string caption = Helpers.LocalizeName("Warning_Caption_DatabaseUnsaved");
                    string message = Helpers.LocalizeName("Warning_DatabaseUnsaved");
                    result = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                }
            }

            if (result == MessageBoxResult.Yes)
            {
                // The reset order matters. Statistics are rolled back and metadata cleared, and
                // the null file name makes the next save ask for a path. A new ID is assigned and
                // a fresh category collection created before the category view is built over that
                // collection with the saved sort order.
                StatisticsManager.Rollback();
                SystemContainer.DataManager.ClearMetadata();
                SystemContainer.XmlManager.Filename = null;
                SystemContainer.DataManager.ID = Guid.NewGuid().ToString();
                SystemContainer.DataManager.Categories = new ObservableCollection<CardCategory>();
                ViewModel.SelectedCard = null;
                ViewModel.SelectedCategory = null;
                ViewModel.CategoryCollectionView = new ListCollectionView(SystemContainer.DataManager.Categories);
                ViewModel.CategoryCollectionView.SortDescriptions.Add(Preferences.CategorySortDescription);
                // No category is selected in a new set, so there is no card view. Search and sort
                // must handle a null CardCollectionView.
                ViewModel.CardCollectionView = null;
                ViewModel.IsChangedDatabase = false;
                ViewModel.RefreshView();
                ViewModel.RefreshLogic();
            }
            // Runs after the reset, and also when the user chose No.
            RegisterManager.ValidateRegistration();
        }

        /// <summary>
        /// The four sort handlers each replace the view's single sort key with Header for cards or
        /// Title for categories, in the given direction. They also store that key in Preferences,
        /// so later views built by vm_SelectedCategoryChangedEvent or vm_NewEvent use it too.
        /// </summary>
        void vm_SortCardsAscendingEvent(object sender, EventArgs e)
        {
            SortDescription descriptor = new SortDescription("Header", ListSortDirection.Ascending);
            ViewModel.CardCollectionView.SortDescriptions.Clear();
            ViewModel.CardCollectionView.SortDescriptions.Add(descriptor);
            Preferences.CardSortDescription = descriptor;
        }

        void vm_SortCardsDescendingEvent(object sender, EventArgs e)
        {
            SortDescription descriptor = new SortDescription("Header", ListSortDirection.Descending);
            ViewModel.CardCollectionView.SortDescriptions.Clear();
            ViewModel.CardCollectionView.SortDescriptions.Add(descriptor);
            Preferences.CardSortDescription = descriptor;
        }

        void vm_SortCategoriesAscendingEvent(object sender, EventArgs e)
        {
            SortDescription descriptor = new SortDescription("Title", ListSortDirection.Ascending);
            ViewModel.CategoryCollectionView.SortDescriptions.Clear();
            ViewModel.CategoryCollectionView.SortDescriptions.Add(descriptor);
            Preferences.CategorySortDescription = descriptor;
        }

        void vm_SortCategoriesDescendingEvent(object sender, EventArgs e)
        {
            SortDescription descriptor = new SortDescription("Title", ListSortDirection.Descending);
            ViewModel.CategoryCollectionView.SortDescriptions.Clear();
            ViewModel.CategoryCollectionView.SortDescriptions.Add(descriptor);
            Preferences.CategorySortDescription = descriptor;
        }

        /// <summary>
        /// A null term from the view model falls back to the search box text, so the search can be
        /// re-run without passing a term.
        /// </summary>
        void vm_SearchEvent(object sender, string searchTerm)
        {
            Search(searchTerm ?? View.SearchTextBox.Text);
        }

        /// <summary>
        /// Clears both the box and the filter. The filter must be cleared explicitly because
        /// setting Text does not go through SearchTextBox_KeyUp.
        /// </summary>
        void vm_RemoveSearchEvent(object sender, EventArgs e)
        {
            View.SearchTextBox.Text = String.Empty;
            Search(String.Empty);
        }

        /// <summary>
        /// Stores the view mode in Preferences and rebuilds the view, so the choice persists and
        /// applies at once.
        /// </summary>
        void vm_CardViewEvent(object sender, EventArgs e)
        {
            Preferences.ViewMode = "CardView";
            ViewModel.RefreshView();
        }

        void vm_TableViewEvent(object sender, EventArgs e)
        {
            Preferences.ViewMode = "TableView";
            ViewModel.RefreshView();
        }

        void vm_StatisticEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();
            new StatisticsController(View);
        }

        void vm_ImportExcelEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ImportExcelController iec = new ImportExcelController(View);
            if (iec.HasImported == true)
            {
                ViewModel.IsChangedDatabase = true;
                ViewModel.RefreshLogic();
            }
        }

        void vm_ImportAccessEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ImportAccessController iac = new ImportAccessController(View);
            if (iac.HasImported == true)
            {
                ViewModel.IsChangedDatabase = true;
                ViewModel.RefreshLogic();
            }
        }

        /// <summary>
        /// Rebuilds the card view for the newly selected category with the stored sort order, then
        /// reapplies the current search text. Without that step, switching categories would show
        /// unfiltered cards while the search box still held a term.
        /// </summary>
        void vm_SelectedCategoryChangedEvent(object sender, EventArgs e)
        {
            if (ViewModel.SelectedCategory != null)
            {
                ViewModel.CardCollectionView = new ListCollectionView(ViewModel.SelectedCategory.Cards);
                ViewModel.CardCollectionView.SortDescriptions.Add(Preferences.CardSortDescription);
                Search(View.SearchTextBox.Text);
            }
            else
            {
                ViewModel.CardCollectionView = null;
            }
        }

        /// <summary>
        /// Prints the selected category's cards. A list view matching the card style is created
        /// off-screen and bound to the current, filtered and sorted, card view. This lets the print
        /// controller reuse that view's item template and items. The count passed is the number of
        /// items in that view.
        /// </summary>
        void vm_PrintCardsEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            DataTemplate dataTemplate = null;
            ItemCollection items = null;
            switch (ViewModel.SelectedCategory.CardStyle)
            {
                case CardStyle.General:
                    ListViewGeneral view = new ListViewGeneral();
                    view.DataContext = ViewModel;
                    view.ListBox.ItemsSource = ViewModel.CardCollectionView;

                    dataTemplate = view.ListBox.ItemTemplate;
                    items = view.ListBox.Items;
                 break;

                case CardStyle.Vocabulary:
                    ListViewVocabulary vocabularyView = new ListViewVocabulary();
                    vocabularyView.DataContext = ViewModel;
                    vocabularyView.ListBox.ItemsSource = ViewModel.CardCollectionView;

                    dataTemplate = vocabularyView.ListBox.ItemTemplate;
                    items = vocabularyView.ListBox.Items;
                    break;
            }

            new PrintController(items, dataTemplate, "BlitzCards", items.Count, View);
        }

        /// <summary>
        /// Starts a learn session on the selected category. lc_CancelLearn reverses the visibility
        /// changes and then starts a statistics clean-up.
        /// </summary>
        void vm_LearnEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ViewModel.TestVisibility = Visibility.Visible;

            LearnController lc = new LearnController(ViewModel.SelectedCategory);
            lc.CancelLearn += new EventHandler(lc_CancelLearn);
            ViewModel.TestView = lc.GetLearnWorkspace();

            ViewModel.IsCollapsed = true;
        }

        void lc_CancelLearn(object sender, EventArgs e)
        {
            ViewModel.TestVisibility = Visibility.Collapsed;
            ViewModel.TestView = null;
            (sender as LearnController).CancelLearn -= new EventHandler(lc_CancelLearn);
            ViewModel.IsCollapsed = false;

            CleanStatistics();
        }

        /// <summary>
        /// Starts a test on the selected category. tc_CancelTest restores the main screen and
        /// cleans statistics.
        /// </summary>
        void vm_TestEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            ViewModel.TestVisibility = Visibility.Visible;

            TestController tc = new TestController(ViewModel.SelectedCategory);
            tc.CancelTest += new EventHandler(tc_CancelTest);
            ViewModel.TestView = tc.GetTestWorkspace();

            ViewModel.IsCollapsed = true;
        }

        /// <summary>
        /// Shows an indeterminate busy overlay and locks the main screen, then runs the statistics
        /// clean. The Finished listener is attached before Clean is called, and
        /// statManager_Finished removes it and unlocks the screen.
        /// </summary>
        private void CleanStatistics()
        {
            StatisticsManager statManager = new StatisticsManager();
            statManager.Finished += new EventHandler(statManager_Finished);

            ViewModel.Percentage = 0;
            ViewModel.IsIndeterminate = true;
            ViewModel.IsBusy = Visibility.Visible;
            ViewModel.IsMainScreenEnabled = false;

            statManager.Clean();
        }

        /// <summary>
        /// Resets the progress state set by CleanStatistics, including turning off the
        /// indeterminate mode.
        /// </summary>
        void statManager_Finished(object sender, EventArgs e)
        {
            StatisticsManager statManager = sender as StatisticsManager;
            statManager.Finished -= new EventHandler(statManager_Finished);

            ViewModel.Percentage = 0;
            ViewModel.IsIndeterminate = false;
            ViewModel.IsBusy = Visibility.Collapsed;
            ViewModel.IsMainScreenEnabled = true;
        }


        /// <summary>
        /// Starts a test of the type chosen by the view model. It uses the same TestController and
        /// cancel handler as vm_TestEvent, adding only the testType argument.
        /// </summary>
        void vm_TrainingEvent(object sender, int testType)
        {
            ViewModel.TestVisibility = Visibility.Visible;
            TestController tc = new TestController(ViewModel.SelectedCategory, testType);
            tc.CancelTest += new EventHandler(tc_CancelTest);
            ViewModel.TestView = tc.GetTestWorkspace();

            ViewModel.IsCollapsed = true;
        }

        void tc_CancelTest(object sender, EventArgs e)
        {
            ViewModel.TestVisibility = Visibility.Collapsed;
            ViewModel.TestView = null;
            (sender as TestController).CancelTest -= new EventHandler(tc_CancelTest);
            ViewModel.IsCollapsed = false;

            CleanStatistics();
        }

        /// <summary>
        /// Removes the selected category. Confirmation is asked only when the category still holds
        /// cards, so an empty category is deleted at once. Nothing happens when no set is loaded or
        /// no category is selected.
        /// </summary>
        void vm_DeleteCategoryEvent(object sender, EventArgs e)
        {
            if (ViewModel.DataManager.Categories != null)
            {
                if (ViewModel.SelectedCategory != null)
                {
                    MessageBoxResult confirm = MessageBoxResult.Yes;

                    if (ViewModel.SelectedCategory.Cards.Count > 0)
                    {
                        string caption = Helpers.LocalizeName("Warning_Caption_CategoryRemove");
                        string message = Helpers.LocalizeName("Warning_CategoryRemove");
                        confirm = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    }

                    if (confirm == MessageBoxResult.Yes)
                    {
                        ViewModel.DataManager.Categories.Remove(ViewModel.SelectedCategory);
                        ViewModel.IsChangedDatabase = true;
                    }
                }
            }
        }


        /// <summary>
        /// Final clean-up after the window has closed. Audio is released and the cached card sound
        /// files are deleted. Statistics are rolled back if changes were left unsaved, and
        /// application preferences are saved.
        /// </summary>
        private void View_Closed(object sender, EventArgs e)
        {
            SystemContainer.Audio.Dispose();
            CleanAppData();

            if (ViewModel.IsChangedDatabase)
            {
                StatisticsManager.Rollback();
            }

            PreferencesManager.SaveApplicationData();

            // When a save is still running on exit, IsFinalSave is true and the process is left
            // alive so that xmlManager_SaveFinished can call Environment.Exit after the file is
            // written.
            if (!IsFinalSave)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Deletes the per-card sound files from the working directory. Each path is the working
        /// directory, a slash, the card ID and ".mp3", so a working directory W and card ID X give
        /// "W/X.mp3". Cards without a file are skipped.
        /// </summary>
        private void CleanAppData()
        {
            string workdir = Preferences.WorkDir;
            if (SystemContainer.DataManager.Categories != null)
            {
                string path;
                foreach (CardCategory category in SystemContainer.DataManager.Categories)
                {
                    foreach (Card card in category.Cards)
                    {
                        path = workdir + "/" + card.ID + ".mp3";
                        if (System.IO.File.Exists(path))
                        {
                            System.IO.File.Delete(path);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the window may close. The result starts as No, so a set with no unsaved
        /// changes, or one the user may not edit, closes without a prompt. Cancel keeps the window
        /// open, and Yes starts a save.
        /// </summary>
        private void View_Closing(object sender, CancelEventArgs e)
        {
            MessageBoxResult result = MessageBoxResult.No;
            if (ViewModel.IsChangedDatabase == true)
            {
                if (SystemContainer.DataManager.CanEdit || SystemContainer.DataManager.CreatedBy == Preferences.RegisterName)
                {
                    string caption = Helpers.LocalizeName("Warning_Caption_Exit");
                    string message = Helpers.LocalizeName("Warning_Exit");
                    result = MessageBox.Show(message, caption, MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);
                }
            }

            if (result == MessageBoxResult.Cancel)
            {
                e.Cancel = true;
            }
            
            if (result == MessageBoxResult.Yes)
            {
                vm_SaveEvent(this, new EventArgs());
                // IsBusy is still Visible only if vm_SaveEvent started a save and its finished
                // handler has not yet cleared the overlay.
                IsFinalSave = ViewModel.IsBusy == Visibility.Visible;
                // A save whose file dialog was cancelled does not start: the window stays open with the set.
                e.Cancel = !IsFinalSave;
            }
        }

        /// <summary>
        /// Opens the preferences dialog owned by the main window.
        /// </summary>
        void vm_PreferencesEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();
            new PreferencesController(View);
        }

        /// <summary>
        /// Removes the selected card from the selected category and marks the set as changed. There
        /// is no confirmation prompt.
        /// </summary>
        private void vm_DeleteCardEvent(object sender, EventArgs e)
        {
            ViewModel.SelectedCategory.Cards.Remove(ViewModel.SelectedCard);
            ViewModel.IsChangedDatabase = true;
        }

        /// <summary>
        /// Asks for a new path and stores it on the shared XmlManager before calling vm_SaveEvent.
        /// Because Filename is then non-empty, vm_SaveEvent does not show a second dialog.
        /// Cancelling the dialog changes nothing.
        /// </summary>
        void vm_SaveAsEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            XmlManager manager = SystemContainer.XmlManager;

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "BlitzCards database (.bcdb)|*.bcdb";
            bool? success = dialog.ShowDialog();
            if (success.HasValue && success.Value == true)
            {
                manager.Filename = dialog.FileName;
                vm_SaveEvent(this, new EventArgs());
                ViewModel.IsChangedDatabase = false;
                
                ViewModel.RecentFiles = SystemContainer.RecentFileManager.Add(new RecentFile(dialog.FileName));
            }
        }

        /// <summary>
        /// Same flow as vm_FileSelectedEvent, except the path comes from an open-file dialog.
        /// Cancelling either the discard prompt or the dialog leaves the current set and its
        /// statistics untouched.
        /// </summary>
        void vm_OpenEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            MessageBoxResult result = MessageBoxResult.Yes;
            if (ViewModel.IsChangedDatabase == true)
            {
                string caption = Helpers.LocalizeName("Warning_Caption_DatabaseUnsaved");
                string message = Helpers.LocalizeName("Warning_DatabaseUnsaved");
                result = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            }

            if (result == MessageBoxResult.Yes)
            {
                XmlManager manager = SystemContainer.XmlManager;
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "BlitzCards database (.bcdb)|*.bcdb";
                bool? success = dialog.ShowDialog();
                if (success.HasValue && success.Value == true)
                {
                    manager.Filename = dialog.FileName;
                }
                else
                {
                    return;
                }

                StatisticsManager.Rollback();

                manager.OpenFinished += new System.EventHandler(xmlManager_OpenFinished);
                manager.OpenProgressChanged += new OpenProgressChangedEventHandler(xmlManager_ProgressChanged);

                ViewModel.Percentage = 0;
                ViewModel.IsBusy = System.Windows.Visibility.Visible;
                ViewModel.IsMainScreenEnabled = false;

                manager.Open();

                ViewModel.RecentFiles = SystemContainer.RecentFileManager.Add(new RecentFile(dialog.FileName));
            }
        }



        /// <summary>
        /// Shared by open and save. Both managers report progress through the same handler type, so
        /// one percentage drives the busy bar.
        /// </summary>
        void xmlManager_ProgressChanged(Object sender, int progress)
        {
            ViewModel.Percentage = progress;
        }

        /// <summary>
        /// Removes the listeners added by the open handlers, so repeated opens do not stack
        /// handlers. It then unlocks the screen and marks the freshly loaded set as unchanged
        /// before refreshing.
        /// </summary>
        void xmlManager_OpenFinished(object sender, EventArgs e)
        {
            (sender as XmlManager).OpenFinished -= new System.EventHandler(xmlManager_OpenFinished);
            (sender as XmlManager).OpenProgressChanged -= new OpenProgressChangedEventHandler(xmlManager_ProgressChanged);

            ViewModel.IsBusy = System.Windows.Visibility.Collapsed;
            ViewModel.IsMainScreenEnabled = true;
            ViewModel.IsChangedDatabase = false;

            ViewModel.RefreshLogic();
        }

         /// <summary>
         /// Removes the save listeners and unlocks the screen. When the save was requested while
         /// closing, IsFinalSave is set and this handler ends the process.
         /// </summary>
         void xmlManager_SaveFinished(object sender, EventArgs e)
        {
            ((XmlManager)sender).SaveFinished -= new System.EventHandler(xmlManager_SaveFinished);
            ((XmlManager)sender).SaveProgressChanged -= new OpenProgressChangedEventHandler(xmlManager_ProgressChanged);

            ViewModel.IsBusy = System.Windows.Visibility.Collapsed;
            ViewModel.IsMainScreenEnabled = true;

            if (IsFinalSave == true)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Saves to the stored file name, asking for one when it is null or empty. ModifiedBy is
        /// set to the registered name before the path check, so it changes even when the dialog is
        /// cancelled.
        /// </summary>
        void vm_SaveEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();

            XmlManager manager = SystemContainer.XmlManager;

            SystemContainer.DataManager.ModifiedBy = Preferences.RegisterName;

            if (manager.Filename == null || manager.Filename == String.Empty)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "BlitzCards database (.bcdb)|*.bcdb";

                bool? success = dialog.ShowDialog();
                if (success.HasValue && success.Value == true)
                {
                    manager.Filename = dialog.FileName;
                }
                else
                {
                    return;
                }
            }

            // Resets the statistics rollback before writing, so a later close or open will not
            // roll back the statistics being saved.
            StatisticsManager.ResetRollback();

            manager.SaveFinished += new System.EventHandler(xmlManager_SaveFinished);
            manager.SaveProgressChanged += new OpenProgressChangedEventHandler(xmlManager_ProgressChanged);

            ViewModel.Percentage = 0;
            ViewModel.IsBusy = System.Windows.Visibility.Visible;
            ViewModel.IsMainScreenEnabled = false;
            // The set is marked unchanged before Save runs, not in xmlManager_SaveFinished.
            ViewModel.IsChangedDatabase = false;

            manager.Save();
        }

        /// <summary>
        /// Shows the category editor. A null result means the editor was cancelled. Otherwise the
        /// category is appended, selected, and the set marked changed.
        /// </summary>
        void vm_NewCategoryEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();
            CategoryEditorController cec = new CategoryEditorController(View);
            CardCategory category = cec.ShowEditor();
            if (category != null)
            {
                ViewModel.DataManager.Categories.Add(category);
                ViewModel.SelectedCategory = category;
                ViewModel.IsChangedDatabase = true;
            }
        }

        /// <summary>
        /// The edited category replaces the old one at the same index, which keeps its position in
        /// the collection. It is then reselected so the card view is rebuilt for it.
        /// </summary>
        void vm_EditCategoryEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();
            CategoryEditorController cec = new CategoryEditorController(ViewModel.SelectedCategory, View);
            CardCategory category = cec.ShowEditor();
            if (category != null)
            {
                ViewModel.DataManager.Categories[ViewModel.DataManager.Categories.IndexOf(ViewModel.SelectedCategory)] = category;
                ViewModel.SelectedCategory = category;
                ViewModel.IsChangedDatabase = true;
            }
        }

        /// <summary>
        /// Opens the card editor for the selected category's style. The suggested card number is
        /// one past the current count, so a category holding 4 cards offers 5.
        /// </summary>
        void vm_NewCardEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();
            CardEditorController cec = new CardEditorController(View, ViewModel.SelectedCategory.CardStyle);
            cec.CardNumber = ViewModel.SelectedCategory.Cards.Count + 1;
            cec.CategoryName = ViewModel.SelectedCategory.Title;
            Card card = cec.ShowEditor();
            if (card != null)
            {
                ViewModel.SelectedCategory.Cards.Add(card);
                ViewModel.IsChangedDatabase = true;
            }
        }

        /// <summary>
        /// The edited card replaces the old one by removal and append. It therefore moves to the
        /// end of the underlying collection, but the card view's sort description still sets its
        /// place on screen. The new card is then selected.
        /// </summary>
        void vm_EditCardEvent(object sender, EventArgs e)
        {
            RegisterManager.ValidateRegistration();
            CardEditorController cec = new CardEditorController(ViewModel.SelectedCard, View, ViewModel.SelectedCategory.CardStyle);
            Card card = cec.ShowEditor();
            if (card != null)
            {
                ViewModel.SelectedCategory.Cards.Remove(ViewModel.SelectedCard);
                ViewModel.SelectedCategory.Cards.Add(card);
                ViewModel.SelectedCard = card;
                ViewModel.IsChangedDatabase = true;
            }
        }
        #endregion
    }
}
