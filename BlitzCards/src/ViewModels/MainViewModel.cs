/*
 * Serves as the main window's view model. It turns UI commands into events for a subscriber to
 * handle, and it holds bindable state: busy and progress values, the card and category collection
 * views, and the selected category and card. It also works out which actions are enabled. Each
 * command built in the constructor is a DelegateCommand over an On* method that raises an event
 * when something subscribes, so the real work happens in the subscriber. Setting DataManager
 * builds the sorted category view. Setting SelectedCategory, SelectedCard or IsChangedDatabase
 * reruns RefreshLogic, which recomputes the Can* gates. A category change also rebuilds the card
 * list control, whose mouse handler selects a card, opens editing on a double click, or starts a
 * drag. DataManager has to be set before any selection or change-flag update, because RefreshLogic
 * reads its Categories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using BlitzFramework.Extensions;
using BlitzFramework.Command;
using BlitzFramework.Presentation;
using BlitzCards.Data;
using BlitzCards.EventHandling;
using BlitzCards.Views;
using BlitzCards.Views.Components;

namespace BlitzCards.ViewModels
{
   /// <summary>
   /// Derives from ViewModelBase, which supplies the OnPropertyChanged called by the setters below.
   /// </summary>
   public class MainViewModel : ViewModelBase
   {
      #region commands

      /// <summary>
      /// Commands assigned in the constructor are DelegateCommands wrapping the On* method of the
      /// same name. The protected setters leave room for a derived class to replace one.
      /// </summary>
      public ICommand FileSelected
      {
         get;
         protected set;
      }

      public ICommand New
      {
         get;
         protected set;
      }

      public ICommand Open
      {
         get;
         protected set;
      }

      public ICommand Save
      {
         get;
         protected set;
      }

      public ICommand SaveAs
      {
         get;
         protected set;
      }

      public ICommand PrintOverview
      {
         get;
         protected set;
      }

      public ICommand PrintCards
      {
         get;
         protected set;
      }

      public ICommand NewCard
      {
         get;
         protected set;
      }

      public ICommand EditCard
      {
         get;
         protected set;
      }

      public ICommand DeleteCard
      {
         get;
         protected set;
      }

      public ICommand NewCategory
      {
         get;
         protected set;
      }

      public ICommand EditCategory
      {
         get;
         protected set;
      }

      public ICommand DeleteCategory
      {
         get;
         protected set;
      }

      public ICommand Test
      {
         get;
         protected set;
      }

      public ICommand Learn
      {
         get;
         protected set;
      }

      public ICommand WordPuzzle
      {
         get;
         protected set;
      }

      public ICommand Training
      {
         get;
         protected set;
      }

      public ICommand Statistic
      {
         get;
         protected set;
      }

      public ICommand Preferences
      {
         get;
         protected set;
      }

      public ICommand ImportExcel
      {
         get;
         protected set;
      }

      public ICommand ImportAccess
      {
         get;
         protected set;
      }

      public ICommand ImportText
      {
         get;
         protected set;
      }

      public ICommand ImportQuizlet
      {
         get;
         protected set;
      }

      public ICommand ImportFlashcardExchange
      {
         get;
         protected set;
      }

      public ICommand ImportCoboCards
      {
         get;
         protected set;
      }

      public ICommand ExportText
      {
         get;
         protected set;
      }

      public ICommand Search
      {
         get;
         protected set;
      }

      public ICommand CardView
      {
         get;
         protected set;
      }

      public ICommand TableView
      {
         get;
         protected set;
      }

      public ICommand RemoveSearch
      {
         get;
         protected set;
      }

      public ICommand Register
      {
         get;
         protected set;
      }

      public ICommand Website
      {
         get;
         protected set;
      }

      public ICommand Info
      {
         get;
         protected set;
      }

      public ICommand Help
      {
         get;
         protected set;
      }

      public ICommand Properties
      {
         get;
         protected set;
      }

      public ICommand SortCategoriesAscending
      {
         get;
         protected set;
      }

      public ICommand SortCategoriesDescending
      {
         get;
         protected set;
      }

      public ICommand SortCardsAscending
      {
         get;
         protected set;
      }

      public ICommand SortCardsDescending
      {
         get;
         protected set;
      }

      #endregion

      #region properties

      #region view

      /// <summary>
      /// Save availability. RefreshLogic overwrites this on every call, so a value set from outside
      /// only lasts until the next selection or change-flag update. The same holds for every Can*
      /// flag in this region.
      /// </summary>
      private bool canSave = false;
      public bool CanSave
      {
         get
         {
            return this.canSave;
         }
         set
         {
            this.canSave = value;
            OnPropertyChanged("CanSave");
         }
      }

      private bool isCollapsed = false;
      public bool IsCollapsed
      {
         get
         {
            return isCollapsed;
         }
         set
         {
            isCollapsed = value;
            OnPropertyChanged("IsCollapsed");
         }
      }

      /// <summary>
      /// Starts true, unlike the Can* flags, which start false until RefreshLogic first runs.
      /// </summary>
      private bool isMainScreenEnabled = true;
      public bool IsMainScreenEnabled
      {
         get
         {
            return isMainScreenEnabled;
         }
         set
         {
            isMainScreenEnabled = value;
            OnPropertyChanged("IsMainScreenEnabled");
         }
      }

      /// <summary>
      /// Busy indicator stored as a Visibility rather than a bool, so it can bind directly to an
      /// element's Visibility. It starts Collapsed.
      /// </summary>
      Visibility isBusy = Visibility.Collapsed;
      public Visibility IsBusy
      {
         get
         {
            return isBusy;
         }
         set
         {
            isBusy = value;
            OnPropertyChanged("IsBusy");
         }
      }

      /// <summary>
      /// Unlike the other setters, this one raises PropertyChanged only when the value actually
      /// changes, so repeated identical assignments send no notifications.
      /// </summary>
      bool isIndeterminate = false;
      public bool IsIndeterminate
      {
         get
         {
            return isIndeterminate;
         }
         set
         {
            if (isIndeterminate != value)
            {
               isIndeterminate = value;
               OnPropertyChanged("IsIndeterminate");
            }
         }
      }

      /// <summary>
      /// Progress value published to bindings. No range is enforced here, so the caller decides the
      /// scale.
      /// </summary>
      int percentage = 0;
      public int Percentage
      {
         get
         {
            return percentage;
         }
         set
         {
            percentage = value;
            OnPropertyChanged("Percentage");
         }
      }

      bool canNew = false;
      public bool CanNew
      {
         get
         {
            return canNew;
         }
         set
         {
            canNew = value;
            OnPropertyChanged("CanNew");
         }
      }

      bool canEdit = false;
      public bool CanEdit
      {
         get
         {
            return canEdit;
         }
         set
         {
            canEdit = value;
            OnPropertyChanged("CanEdit");
         }
      }

      bool canSaveAs = false;
      public bool CanSaveAs
      {
         get
         {
            return canSaveAs;
         }
         set
         {
            canSaveAs = value;
            OnPropertyChanged("CanSaveAs");
         }
      }

      bool canNewCard = false;
      public bool CanNewCard
      {
         get
         {
            return canNewCard;
         }
         set
         {
            canNewCard = value;
            OnPropertyChanged("CanNewCard");
         }
      }

      bool canEditCard = false;
      public bool CanEditCard
      {
         get
         {
            return canEditCard;
         }
         set
         {
            canEditCard = value;
            OnPropertyChanged("CanEditCard");
         }
      }

      bool canDeleteCard = false;
      public bool CanDeleteCard
      {
         get
         {
            return canDeleteCard;
         }
         set
         {
            canDeleteCard = value;
            OnPropertyChanged("CanDeleteCard");
         }
      }

      bool canNewCategory = false;
      public bool CanNewCategory
      {
         get
         {
            return canNewCategory;
         }
         set
         {
            canNewCategory = value;
            OnPropertyChanged("CanNewCategory");
         }
      }

      bool canEditCategory = false;
      public bool CanEditCategory
      {
         get
         {
            return canEditCategory;
         }
         set
         {
            canEditCategory = value;
            OnPropertyChanged("CanEditCategory");
         }
      }

      bool canDeleteCategory = false;
      public bool CanDeleteCategory
      {
         get
         {
            return canDeleteCategory;
         }
         set
         {
            canDeleteCategory = value;
            OnPropertyChanged("CanDeleteCategory");
         }
      }

      bool canTest = false;
      public bool CanTest
      {
         get
         {
            return canTest;
         }
         set
         {
            canTest = value;
            OnPropertyChanged("CanTest");
         }
      }

      bool canLearn = false;
      public bool CanLearn
      {
         get
         {
            return canLearn;
         }
         set
         {
            canLearn = value;
            OnPropertyChanged("CanLearn");
         }
      }

      bool canPrint = false;
      public bool CanPrint
      {
         get
         {
            return canPrint;
         }
         set
         {
            canPrint = value;
            OnPropertyChanged("CanPrint");
         }
      }

      bool canTraining = false;
      public bool CanTraining
      {
         get
         {
            return canTraining;
         }
         set
         {
            canTraining = value;
            OnPropertyChanged("CanTraining");
         }
      }

      bool canWordPuzzle = false;
      public bool CanWordPuzzle
      {
         get
         {
            return canWordPuzzle;
         }
         set
         {
            canWordPuzzle = value;
            OnPropertyChanged("CanWordPuzzle");
         }
      }

      /// <summary>
      /// Marks unsaved changes. The setter reruns RefreshLogic before notifying, because CanSave
      /// depends on this flag. DataManager must already be set, since RefreshLogic reads its
      /// Categories.
      /// </summary>
      bool isChangedDatabase = false;
      public bool IsChangedDatabase
      {
         get
         {
            return isChangedDatabase;
         }
         set
         {
            isChangedDatabase = value;

            RefreshLogic();

            OnPropertyChanged("IsChangedDatabase");
         }
      }

      /// <summary>
      /// Toggling a search option reruns the search at once. OnSearch(null) raises SearchEvent with
      /// null as the text, so subscribers get no new term from this path.
      /// </summary>
      bool isSearchIgnoreCase = false;
      public bool IsSearchIgnoreCase
      {
         get
         {
            return isSearchIgnoreCase;
         }
         set
         {
            isSearchIgnoreCase = value;
            OnPropertyChanged("IsSearchIgnoreCase");
            OnSearch(null);
         }
      }

      /// <summary>
      /// Same rerun-on-change behaviour as IsSearchIgnoreCase, again raising SearchEvent with a
      /// null text.
      /// </summary>
      bool isSearchStartsWith = false;
      public bool IsSearchStartsWith
      {
         get
         {
            return isSearchStartsWith;
         }
         set
         {
            isSearchStartsWith = value;
            OnPropertyChanged("IsSearchStartsWith");
            OnSearch(null);
         }
      }

      /// <summary>
      /// Card list control currently shown. Anything stored here must implement IItemsView, because
      /// RefreshView casts it to reach ItemsView when moving the mouse handler. Assigning it
      /// directly does not attach that handler.
      /// </summary>
      UserControl cardListView;
      public UserControl CardListView
      {
         get
         {
            return cardListView;
         }
         set
         {
            this.cardListView = value;

            OnPropertyChanged("CardListView");
         }
      }

      /// <summary>
      /// Replacing the list raises the notification, but adding to or removing from the same List
      /// object does not, since List&lt;T&gt; reports no changes.
      /// </summary>
      List<RecentFile> recentFiles;
      public List<RecentFile> RecentFiles
      {
         get
         {
            return recentFiles;
         }
         set
         {
            this.recentFiles = value;

            OnPropertyChanged("RecentFiles");
         }
      }

      Visibility searchFilterVisibility = Visibility.Collapsed;
      public Visibility SearchFilterVisibility
      {
         get
         {
            return searchFilterVisibility;
         }
         set
         {
            this.searchFilterVisibility = value;

            OnPropertyChanged("SearchFilterVisibility");
         }
      }

      Visibility testVisibility = Visibility.Collapsed;
      public Visibility TestVisibility
      {
         get
         {
            return testVisibility;
         }
         set
         {
            this.testVisibility = value;
            OnPropertyChanged("TestVisibility");
         }
      }

      UserControl testView;
      public UserControl TestView
      {
         get
         {
            return this.testView;
         }
         set
         {
            this.testView = value;
            OnPropertyChanged("TestView");
         }
      }

      /// <summary>
      /// Events raised by the On* methods. FileSelectedEvent carries the parameter as text,
      /// TrainingEvent the parsed test type, and SearchEvent the search text; all the others carry
      /// EventArgs.Empty.
      /// </summary>
      public event BlitzCards.EventHandling.FileSelectedEventHandler FileSelectedEvent;
      public event EventHandler NewEvent;
      public event EventHandler OpenEvent;
      public event EventHandler SaveEvent;
      public event EventHandler SaveAsEvent;
      public event EventHandler PrintOverviewEvent;
      public event EventHandler PrintCardsEvent;
      public event EventHandler NewCardEvent;
      public event EventHandler EditCardEvent;
      public event EventHandler DeleteCardEvent;
      public event EventHandler NewCategoryEvent;
      public event EventHandler EditCategoryEvent;
      public event EventHandler DeleteCategoryEvent;
      public event EventHandler PreferencesEvent;
      public event EventHandler TestEvent;
      public event EventHandler WordPuzzleEvent;
      public event EventHandler LearnEvent;
      public event TrainingEventHandler TrainingEvent;
      public event EventHandler StatisticEvent;
      public event EventHandler HelpEvent;
      public event EventHandler InfoEvent;
      public event EventHandler RegisterEvent;
      public event EventHandler ImportExcelEvent;
      public event EventHandler ImportAccessEvent;
      public event EventHandler ImportFlashcardExchangeEvent;
      public event EventHandler ImportQuizletEvent;
      public event EventHandler ImportCoboCardsEvent;
      public event EventHandler WebsiteEvent;
      public event EventHandler SelectedCategoryChangedEvent;
      public event EventHandler CardViewEvent;
      public event EventHandler TableViewEvent;
      public event EventHandler PropertiesEvent;
      public event EventHandler RemoveSearchEvent;
      public event EventHandler SortCategoriesAscendingEvent;
      public event EventHandler SortCategoriesDescendingEvent;
      public event EventHandler SortCardsAscendingEvent;
      public event EventHandler SortCardsDescendingEvent;
      public event SearchEventHandler SearchEvent;
      /// <summary>
      /// Set from outside this class; the setter only stores the view and notifies.
      /// </summary>
      ListCollectionView cardCollectionView = null;
      public ListCollectionView CardCollectionView
      {
         get
         {
            return cardCollectionView;
         }
         set
         {
            cardCollectionView = value;
            OnPropertyChanged("CardCollectionView");
         }
      }

      ListCollectionView categoryCollectionView = null;
      public ListCollectionView CategoryCollectionView
      {
         get
         {
            return categoryCollectionView;
         }
         set
         {
            categoryCollectionView = value;
            OnPropertyChanged("CategoryCollectionView");
         }
      }
      #endregion view

      #region db

      DataManager dataManager;
      public BlitzCards.Data.DataManager DataManager
      {
         get
         {
            return dataManager;
         }
         set
         {
            // Assigning a data manager rebuilds CategoryCollectionView over its Categories and
            // adds the category sort from Preferences, so each new manager starts with a fresh,
            // sorted view. The value must not be null, because its Categories is read immediately.
            dataManager = value;
            CategoryCollectionView = new ListCollectionView(dataManager.Categories);
            CategoryCollectionView.SortDescriptions.Add(BlitzCards.Data.Preferences.CategorySortDescription);

            OnPropertyChanged("DataManager");
         }
      }
      
      CardCategory selectedCategory;
      public CardCategory SelectedCategory
      {
         get
         {
            return selectedCategory;
         }
         set
         {
            // Order matters here. RefreshLogic updates the gates for the new category, RefreshView
            // swaps the card list control to match its card style, then
            // SelectedCategoryChangedEvent fires, and the binding notification comes last. Event
            // subscribers therefore already see the updated gates and control.
            selectedCategory = value;

            RefreshLogic();
            RefreshView();
            OnSelectedCategoryChanged();
            OnPropertyChanged("SelectedCategory");
         }
      }

      Card selectedCard;
      public Card SelectedCard
      {
         get
         {
            return selectedCard;
         }
         set
         {
            // Only the gates are refreshed here. The card list control stays as it is, because its
            // kind depends on the category, not the card.
            selectedCard = value;

            RefreshLogic();

            OnPropertyChanged("SelectedCard");
         }
      }

      #endregion db

      #endregion properties

      #region constructor
      /// <summary>
      /// Wires commands to their On* handlers. Nothing here subscribes to the events, so until
      /// handlers are attached from outside, executing a command has no effect.
      /// </summary>
      public MainViewModel()
      {
         FileSelected = new DelegateCommand(OnFileSelected);
         New = new DelegateCommand(OnNew);
         Open = new DelegateCommand(OnOpen);
         Save = new DelegateCommand(OnSave);
         SaveAs = new DelegateCommand(OnSaveAs);
         PrintOverview = new DelegateCommand(OnPrintOverview);
         PrintCards = new DelegateCommand(OnPrintCards);
         NewCard = new DelegateCommand(OnNewCard);
         EditCard = new DelegateCommand(OnEditCard);
         DeleteCard = new DelegateCommand(OnDeleteCard);
         NewCategory = new DelegateCommand(OnNewCategory);
         EditCategory = new DelegateCommand(OnEditCategory);
         DeleteCategory = new DelegateCommand(OnDeleteCategory);
         Learn = new DelegateCommand(OnLearn);
         WordPuzzle = new DelegateCommand(OnWordPuzzle);
         Test = new DelegateCommand(OnTest);
         Statistic = new DelegateCommand(OnStatistic);
         Preferences = new DelegateCommand(OnPreferences);
         Register = new DelegateCommand(OnRegister);
         ImportExcel = new DelegateCommand(OnImportExcel);
         ImportAccess = new DelegateCommand(OnImportAccess);
         ImportCoboCards = new DelegateCommand(OnImportCoboCards);
         ImportFlashcardExchange = new DelegateCommand(OnImportFlashcardExchange);
         ImportQuizlet = new DelegateCommand(OnImportQuizlet);
         Search = new DelegateCommand(OnSearch);
         CardView = new DelegateCommand(OnCardView);
         TableView = new DelegateCommand(OnTableView);
         RemoveSearch = new DelegateCommand(OnRemoveSearch);
         Website = new DelegateCommand(OnWebsite);
         Info = new DelegateCommand(OnInfo);
         Help = new DelegateCommand(OnHelp);
         Properties = new DelegateCommand(OnProperties);
         SortCategoriesAscending = new DelegateCommand(OnSortCategoriesAscending);
         SortCategoriesDescending = new DelegateCommand(OnSortCategoriesDescending);
         SortCardsAscending = new DelegateCommand(OnSortCardsAscending);
         SortCardsDescending = new DelegateCommand(OnSortCardsDescending);
      }
      #endregion constructor

      #region event invocations

      #region file
      /// <summary>
      /// A null parameter is dropped, so a binding with no parameter raises nothing. Any other
      /// object is accepted and passed on as its ToString() value.
      /// </summary>
      public void OnFileSelected(object commandParameter)
      {
         if (FileSelectedEvent != null && commandParameter != null)
         {
            FileSelectedEvent(this, commandParameter.ToString());
         }
      }

      /// <summary>
      /// Plain forwarder: it ignores the parameter and raises its event with EventArgs.Empty only
      /// when a handler is attached. The methods down to OnWebsite follow the same pattern, except
      /// OnTest.
      /// </summary>
      public void OnSortCardsAscending(object commandParameter)
      {
         if (SortCardsAscendingEvent != null)
         {
            SortCardsAscendingEvent(this, EventArgs.Empty);
         }
      }

      public void OnSortCardsDescending(object commandParameter)
      {
         if (SortCardsDescendingEvent != null)
         {
            SortCardsDescendingEvent(this, EventArgs.Empty);
         }
      }

      public void OnSortCategoriesAscending(object commandParameter)
      {
         if (SortCategoriesAscendingEvent != null)
         {
            SortCategoriesAscendingEvent(this, EventArgs.Empty);
         }
      }
      public void OnSortCategoriesDescending(object commandParameter)
      {
         if (SortCategoriesDescendingEvent != null)
         {
            SortCategoriesDescendingEvent(this, EventArgs.Empty);
         }
      }
      public void OnCardView(object commandParameter)
      {
         if (CardViewEvent != null)
         {
            CardViewEvent(this, EventArgs.Empty);
         }
      }

      public void OnTableView(object commandParameter)
      {
         if (TableViewEvent != null)
         {
            TableViewEvent(this, EventArgs.Empty);
         }
      }

      public void OnRemoveSearch(object commandParameter)
      {
         if (RemoveSearchEvent != null)
         {
            RemoveSearchEvent(this, EventArgs.Empty);
         }
      }

      public void OnNew(object commandParameter)
      {
         if (NewEvent != null)
         {
            NewEvent(this, EventArgs.Empty);
         }
      }

      public void OnOpen(object commandParameter)
      {
         if (OpenEvent != null)
         {
            OpenEvent(this, EventArgs.Empty);
         }
      }

      public void OnSave(object commandParameter)
      {
         if (SaveEvent != null)
         {
            SaveEvent(this, EventArgs.Empty);
         }
      }

      public void OnSaveAs(object commandParameter)
      {
         if (SaveAsEvent != null)
         {
            SaveAsEvent(this, EventArgs.Empty);
         }
      }

      public void OnPrintOverview(object commandParameter)
      {
         if (PrintOverviewEvent != null)
         {
            PrintOverviewEvent(this, EventArgs.Empty);
         }
      }
      
      public void OnPrintCards(object commandParameter)
      {
         if (PrintCardsEvent != null)
         {
            PrintCardsEvent(this, EventArgs.Empty);
         }
      }

      public void OnNewCard(object commandParameter)
      {
         if (NewCardEvent != null)
         {
            NewCardEvent(this, EventArgs.Empty);
         }
      }

      public void OnEditCard(object commandParameter)
      {
         if (EditCardEvent != null)
         {
            EditCardEvent(this, EventArgs.Empty);
         }
      }

      public void OnDeleteCard(object commandParameter)
      {
         if (DeleteCardEvent != null)
         {
            DeleteCardEvent(this, EventArgs.Empty);
         }
      }

      public void OnNewCategory(object commandParameter)
      {
         if (NewCategoryEvent != null)
         {
            NewCategoryEvent(this, EventArgs.Empty);
         }
      }

      public void OnEditCategory(object commandParameter)
      {
         if (EditCategoryEvent != null)
         {
            EditCategoryEvent(this, EventArgs.Empty);
         }
      }

      public void OnDeleteCategory(object commandParameter)
      {
         if (DeleteCategoryEvent != null)
         {
            DeleteCategoryEvent(this, EventArgs.Empty);
         }
      }

      public void OnPreferences(object commandParameter)
      {
         if (PreferencesEvent != null)
         {
            PreferencesEvent(this, EventArgs.Empty);
         }
      }

      public void OnLearn(object commandParameter)
      {
         if (LearnEvent != null)
         {
            LearnEvent(this, EventArgs.Empty);
         }
      }

      public void OnWordPuzzle(object commandParameter)
      {
         if (WordPuzzleEvent != null)
         {
            WordPuzzleEvent(this, EventArgs.Empty);
         }
      }

      /// <summary>
      /// Picks between two events based on the parameter. A non-empty parameter is parsed as an int
      /// and passed to TrainingEvent; for example, a parameter of "2" yields TrainingEvent(this,
      /// 2). Null or an empty string raises TestEvent instead. A parameter that is not an integer
      /// makes int.Parse throw FormatException before any event is raised.
      /// </summary>
      public void OnTest(object commandParameter)
      {
         if (commandParameter != null && commandParameter.ToString() != string.Empty)
         {
            int testType = int.Parse(commandParameter.ToString());

            if (TrainingEvent != null)
            {
               TrainingEvent(this, testType);
            }
         }
         else
         {
            if (TestEvent != null)
            {
               TestEvent(this, EventArgs.Empty);
            }
         }
      }

      public void OnImportAccess(object commandParameter)
      {
         if (ImportAccessEvent != null)
         {
            ImportAccessEvent(this, EventArgs.Empty);
         }
      }

      public void OnImportExcel(object commandParameter)
      {
         if (ImportExcelEvent != null)
         {
            ImportExcelEvent(this, EventArgs.Empty);
         }
      }

      public void OnImportCoboCards(object commandParameter)
      {
         if (ImportCoboCardsEvent != null)
         {
            ImportCoboCardsEvent(this, EventArgs.Empty);
         }
      }

      public void OnImportFlashcardExchange(object commandParameter)
      {
         if (ImportFlashcardExchangeEvent != null)
         {
            ImportFlashcardExchangeEvent(this, EventArgs.Empty);
         }
      }

      public void OnImportQuizlet(object commandParameter)
      {
         if (ImportQuizletEvent != null)
         {
            ImportQuizletEvent(this, EventArgs.Empty);
         }
      }

      public void OnWebsite(object commandParameter)
      {
         if (WebsiteEvent != null)
         {
            WebsiteEvent(this, EventArgs.Empty);
         }
      }
      #endregion file

      #region db
      /// <summary>
      /// Called from the SelectedCategory setter after the gates and the card list control have
      /// been refreshed.
      /// </summary>
      public void OnSelectedCategoryChanged()
      {
         if (SelectedCategoryChangedEvent != null)
         {
            SelectedCategoryChangedEvent(this, EventArgs.Empty);
         }
      }

      /// <summary>
      /// Passes the parameter on only if it is a string. Any other type, and the null from the
      /// search-option setters, arrives as a null search text.
      /// </summary>
      public void OnSearch(object commandParameter)
      {
         if (SearchEvent != null)
         {
            SearchEvent(this, commandParameter as string);
         }
      }
      #endregion db

      #region member

      /// <summary>
      /// Same forwarding pattern as the file commands; with no subscriber the command does nothing.
      /// </summary>
      public void OnStatistic(object commandParameter)
      {
         if (StatisticEvent != null)
         {
            StatisticEvent(this, EventArgs.Empty);
         }
      }

      public void OnRegister(object commandParameter)
      {
         if (RegisterEvent != null)
         {
            RegisterEvent(this, EventArgs.Empty);
         }
      }

      #endregion member

      #region help



      public void OnInfo(object commandParameter)
      {
         if (InfoEvent != null)
         {
            InfoEvent(this, EventArgs.Empty);
         }
      }

      public void OnHelp(object commandParameter)
      {
         if (HelpEvent != null)
         {
            HelpEvent(this, EventArgs.Empty);
         }
      }
      #endregion help



      /// <summary>
      /// Same forwarding pattern; the parameter is ignored.
      /// </summary>
      public void OnProperties(object commandParameter)
      {
         if (PropertiesEvent != null)
         {
            PropertiesEvent(this, EventArgs.Empty);
         }
      }

      #endregion event invocations

      /// <summary>
      /// Rebuilds the card list control. In table mode, meaning any ViewMode other than "CardView",
      /// a ListGridView is used. In card mode the control follows the selected category's card
      /// style, with ListViewGeneral when no category is selected. For example, ViewMode "CardView"
      /// with a Vocabulary category gives ListViewVocabulary.
      /// </summary>
      public void RefreshView()
      {
         // Detach the mouse handler from the current control first. It is attached again below to
         // whatever control ends up in CardListView, so it is never subscribed twice to the same
         // instance.
         if (CardListView != null)
         {
            ((BlitzCards.Views.Components.IItemsView)CardListView).ItemsView.PreviewMouseLeftButtonDown -= ListBox_PreviewMouseLeftButtonDown;
         }
         
         // The ViewMode check is an exact, case-sensitive string comparison against "CardView".
         if( BlitzCards.Data.Preferences.ViewMode == "CardView")
         {
            if( SelectedCategory == null)
            {
               CardListView = new ListViewGeneral();
            }
            else
            {
               if (SelectedCategory.CardStyle == BlitzCards.Data.CardStyle.General)
               {
                  CardListView = new ListViewGeneral();
               }
               if (SelectedCategory.CardStyle == BlitzCards.Data.CardStyle.Vocabulary)
               {
                  CardListView = new ListViewVocabulary();
               }
            }

         }
         else
         {
            CardListView = new ListGridView();
         }

         ((BlitzCards.Views.Components.IItemsView)CardListView).ItemsView.PreviewMouseLeftButtonDown += ListBox_PreviewMouseLeftButtonDown;

         // The new control binds to this view model only when a category is selected. With no
         // category, no DataContext is set on it here.
         if( SelectedCategory != null)
         {
            CardListView.DataContext = this;
         }
      }

      /// <summary>
      /// True only while a card from a Vocabulary category is being dragged from the list. The
      /// mouse handler sets it before DoDragDrop and clears it afterwards.
      /// </summary>
      bool isSelectedVocabulary = false;
      public bool IsSelectedVocabulary
      {
         get
         {
            return isSelectedVocabulary;
         }
         set
         {
            isSelectedVocabulary = value;
            OnPropertyChanged("IsSelectedVocabulary");
         }
      }

      /// <summary>
      /// Counterpart of IsSelectedVocabulary for non-Vocabulary categories. During a drag exactly
      /// one of the two is true; otherwise both are false.
      /// </summary>
      bool isSelectedGeneral = false;
      public bool IsSelectedGeneral
      {
         get
         {
            return isSelectedGeneral;
         }
         set
         {
            isSelectedGeneral = value;
            OnPropertyChanged("IsSelectedGeneral");
         }
      }

      /// <summary>
      /// The ItemsControl that the current mouse press came from, assigned on each press that
      /// passes the edit check.
      /// </summary>
      ItemsControl dragSource;

      /// <summary>
      /// Runs before the list itself handles the press. It reacts only when DataManager.CanEdit is
      /// true; this reads the data manager directly, not the view model's CanEdit, which also
      /// accepts the registered creator.
      /// </summary>
      private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
         if (DataManager.CanEdit)
         {
            ItemsControl source = (ItemsControl)sender;

            dragSource = source;

            // Maps the press position, taken relative to the source, to an item. A null result
            // means the press is left alone.
            object data = dragSource.GetDataFromItemsControl(e.GetPosition(source));

            if (data != null)
            {
               // A double click opens the editor and returns before any drag starts. The item
               // under the mouse is not re-selected, so editing acts on the card chosen by the
               // first click.
               if (e.ClickCount == 2)
               {
                  OnEditCard(null);
                  return;
               }

               // Setting SelectedCard reruns RefreshLogic, so the edit and delete gates are
               // updated before the drag begins. The cast expects the list's items to be Card
               // objects.
               SelectedCard = (Card)data;

               // Needs a selected category, because its CardStyle is read here.
               IsSelectedVocabulary = SelectedCategory.CardStyle == BlitzCards.Data.CardStyle.Vocabulary;
               IsSelectedGeneral = !IsSelectedVocabulary;

               // DoDragDrop blocks until the drag ends in a drop or a cancel. The flags therefore
               // stay set for the whole drag and are cleared only afterwards.
               DragDrop.DoDragDrop(source, data, DragDropEffects.Move);
               IsSelectedGeneral = false;
               IsSelectedVocabulary = false;
            }
         }
      }

      #region logic

      /// <summary>
      /// Turns off only testing and learning; every other gate keeps its value. The next
      /// RefreshLogic call recomputes both.
      /// </summary>
      public void DisableLogic()
      {
         CanTest = false;
         CanLearn = false;
      }

      /// <summary>
      /// Recomputes every Can* gate from DataManager, the selected category and card, and
      /// IsChangedDatabase. Order matters: CanEdit is set first because many gates read it,
      /// CanPrint is set before CanWordPuzzle, and CanTest before CanTraining. Each assignment
      /// raises its own PropertyChanged.
      /// </summary>
      public void RefreshLogic()
      {
         // Converter that turns each card's Front and Back into plain text for the CanTest check.
         var xamlConverter = new BlitzFramework.Converter.XamlTextConverter();

         // Creating requires at least one existing category.
         CanNew = DataManager.Categories.Count > 0;
         // Editing is allowed when the data manager permits it, or when the file's CreatedBy
         // equals the registered name from Preferences.
         CanEdit = DataManager.CanEdit || DataManager.CreatedBy == BlitzCards.Data.Preferences.RegisterName;
         // Example: an editable file with IsChangedDatabase true and two categories gives CanSave
         // true. With zero categories it stays false even with unsaved changes.
         CanSave = CanEdit && IsChangedDatabase && DataManager.Categories.Count > 0;
         CanSaveAs = CanEdit && DataManager.Categories.Count > 0;
         // Card and category actions below all require CanEdit. Those acting on an existing item
         // also need that item to be selected.
         CanNewCard = CanEdit && selectedCategory != null;
         CanEditCard = CanEdit && selectedCard != null;
         CanDeleteCard = CanEdit && selectedCard != null;
         CanNewCategory = CanEdit;
         CanEditCategory = CanEdit && selectedCategory != null;
         CanDeleteCategory = CanEdit && selectedCategory != null;
         // Needs a selected category holding at least one card. This also acts as the null guard
         // for CanWordPuzzle below.
         CanPrint = selectedCategory != null && selectedCategory.Cards.Count > 0;

         // Needs more than three cards, so at least four. Vocabulary categories pass on the count
         // alone; other styles also need every card's Front and Back to convert to non-empty text.
         // For example, four General cards with one blank Back give false, while the same cards in
         // a Vocabulary category give true.
         CanTest = selectedCategory != null &&
                 selectedCategory.Cards.Count > 3
                && (selectedCategory.CardStyle == BlitzCards.Data.CardStyle.Vocabulary ||
                     selectedCategory.Cards.All(x => !string.IsNullOrEmpty((string)xamlConverter.Convert(x.Front, typeof(string), null, null))
                                     && !string.IsNullOrEmpty((string)xamlConverter.Convert(x.Back, typeof(string), null, null))));

         // Needs at least three cards, so a category of exactly three can be learned but not
         // tested.
         CanLearn = selectedCategory != null &&
                 !(selectedCategory.Cards.Count < 3);

         // Training uses the same gate as testing.
         CanTraining = CanTest;
         // The short-circuit && stops selectedCategory from being dereferenced when it is null,
         // because CanPrint is false in that case.
         CanWordPuzzle = CanPrint && selectedCategory.CardStyle == BlitzCards.Data.CardStyle.Vocabulary;
      }
      #endregion logic
   }
}
