/*
 * Runs the modal preferences dialog and, when it is confirmed, copies the chosen settings from the
 * view model into the application's stored preferences. CreateViewModel hooks the view model's
 * events to the handlers here. Cancel only closes the window, while Ok validates the test-mode
 * choices, writes the settings through SubmitPreferences and then closes. The statistics-reset and
 * work-folder events each open a dialog of their own while the preferences window stays open.
 */
using System;
using System.Windows;
using BlitzCards.Data;
using BlitzCards.ViewModels;
using BlitzCards.Views;
using BlitzFramework.Presentation;
using Microsoft.Win32;

namespace BlitzCards.Controllers
{
    /// <summary>
    /// Shows the preferences dialog and applies the chosen settings.
    /// </summary>   
    public class PreferencesController : WindowControllerBase<PreferencesView, PreferencesViewModel>
    {
        public PreferencesController(Window owner)
            : base(owner)
        {

            // ShowDialog is modal and blocks here until the window closes, so the constructor
            // returns only after Ok, Cancel or the window's own close button has ended the dialog.
            View.ShowDialog();

        }
        /// <summary>
        /// Returns a new PreferencesView on each call; the method keeps no state of its own.
        /// </summary>
        public override PreferencesView CreateView()
        {
            return new PreferencesView();

        }
        public override PreferencesViewModel CreateViewModel()
        {
            // All four events are hooked before the view model is returned, so actions raised from
            // the view reach the handlers in this controller.
            var vm = new PreferencesViewModel();
            vm.Ok += vm_Ok;
            vm.Cancel += vm_Cancel;
            vm.ResetStatisticsEvent += vm_ResetStatisticsEvent;
            vm.SelectWorkDirEvent+=vm_SelectWorkDirEvent;
            return vm;
        }

        /// <summary>
        /// Asks for confirmation before clearing statistics, using a localized caption and message
        /// and a Yes/No warning box.
        /// </summary>
        void vm_ResetStatisticsEvent(object sender, EventArgs e)
        {
            var caption = Helpers.LocalizeName("Settings_ResetStatistics");
            var message = Helpers.LocalizeName("Warning_ResetStatistics");
            var result = MessageBox.Show(message, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result == MessageBoxResult.Yes)
            {

                // Runs only on Yes; choosing No leaves the statistics as they are. The method is
                // called with a size of zero.
                Manager.StatisticsManager.Resize(0);
            }
        }
        private void vm_SelectWorkDirEvent(object sender, EventArgs e)
        {
            // Uses the Windows Forms folder browser. It opens at the current work folder and lets
            // the user create a new folder.
            var fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.SelectedPath = ViewModel.WorkDir;
            fbd.ShowNewFolderButton = true;
            var result = fbd.ShowDialog();
            // Only OK writes the path back; cancelling keeps the previous WorkDir. The picked path
            // is stored as is and is trimmed later, in SubmitPreferences.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                ViewModel.WorkDir = fbd.SelectedPath;
            }
        }
        void vm_Cancel(object sender, EventArgs e)
        {
            View.Close();
        }
        void vm_Ok(object sender, EventArgs e)
        {
            // Both the general and the vocabulary test-mode groups must pass IsOneSelected.
            // Otherwise an error box is shown and the method returns before anything is saved,
            // leaving the dialog open so the choice can be corrected.
            if (!ViewModel.GeneralModes.IsOneSelected() || !ViewModel.VocabularyModes.IsOneSelected())
            {
                var caption = Helpers.LocalizeName("Error_Caption_PreferencesTests");
                var message = Helpers.LocalizeName("Error_PreferencesTests");
                MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }
            // Settings are written before the window closes, while the view model still holds the
            // user's choices.
            SubmitPreferences();
            View.Close();


        }
        /// <summary>
        /// Proccess all settings
        /// </summary>
        void SubmitPreferences()
        {
            // Values go to two targets: the instance read from SystemContainer.Preferences, held
            // in model, and the members reached through Preferences. The lines below keep that
            // split setting by setting, so a new setting has to be written to the target its
            // readers use.
            var model = SystemContainer.Preferences;
            //Main.
            model.IsShowTitle = ViewModel.IsShowTitle;
            // Trailing backslashes are removed. For example, C:\Cards\ becomes C:\Cards, and C:\
            // becomes C:.
            Preferences.WorkDir = ViewModel.WorkDir.TrimEnd('\\');
            Preferences.Language = ViewModel.selectedLanguage;
            Preferences.IsFX = ViewModel.IsFx;
            Preferences.IsAudioEnabled = ViewModel.IsAudioEnabled;
            Preferences.IsAudioNotificationEnabled = ViewModel.IsAudioNotificationEnabled;
            Preferences.IsAudioSpeechEnabled = ViewModel.IsAudioSpeechEnabled;
            Preferences.IsAudioTTSEnabled = ViewModel.IsAudioTTSEnabled;
            Preferences.SpeakFront = ViewModel.SpeakFront;
            Preferences.SpeakBack = ViewModel.SpeakBack;
            Preferences.SpeechOut = ViewModel.SpeechOut;
            Preferences.Latency = ViewModel.Latency;
            Preferences.Volume = ViewModel.Volume;
            Preferences.AudioIn = ViewModel.AudioIn;
            Preferences.AudioOut = ViewModel.AudioOut;
            Preferences.IsAutoMode = ViewModel.IsAutoMode;
            // Each test mode is copied as its own flag. vm_Ok has already required IsOneSelected
            // for both groups before this point.
            Preferences.IsGeneralChooseCorrect = ViewModel.GeneralModes.IsChooseCorrect;
            Preferences.IsGeneralCombine = ViewModel.GeneralModes.IsCombine;
            Preferences.IsGeneralListen = ViewModel.GeneralModes.IsListen;
            Preferences.IsGeneralWriteCorrect = ViewModel.GeneralModes.IsWriteCorrect;
            Preferences.IsGeneralYesNo = ViewModel.GeneralModes.IsYesNo;
            Preferences.IsGeneralRecognize = ViewModel.GeneralModes.IsRecognize;
            Preferences.IsVocabularyChooseCorrect = ViewModel.VocabularyModes.IsChooseCorrect;
            Preferences.IsVocabularyCombine = ViewModel.VocabularyModes.IsCombine;
            Preferences.IsVocabularyListen = ViewModel.VocabularyModes.IsListen;
            Preferences.IsVocabularyWriteCorrect = ViewModel.VocabularyModes.IsWriteCorrect;
            Preferences.IsVocabularyYesNo = ViewModel.VocabularyModes.IsYesNo;
            Preferences.IsVocabularyRecognize = ViewModel.VocabularyModes.IsRecognize;
            Preferences.PuzzleDiagonal = ViewModel.PuzzleDiagonal;
            Preferences.PuzzleHeight = ViewModel.PuzzleHeight;
            Preferences.PuzzleReverse = ViewModel.PuzzleReverse;
            Preferences.PuzzleWidth = ViewModel.PuzzleWidth;
            Preferences.WordPuzzleBackFront = ViewModel.WordPuzzleBackFront;
            Preferences.WordPuzzleFrontBack = ViewModel.WordPuzzleFrontBack;
            //Appearance
            Preferences.CardBackBackgroundColor = ViewModel.CardBackBackgroundColor.Name;
            Preferences.CardFrontBackgroundColor = ViewModel.CardFrontBackgroundColor.Name;
            Preferences.CardTextColor = ViewModel.CardTextColor.Name;
            Preferences.CardBorderColor = ViewModel.CardBorderColor.Name;
            Preferences.CardPictureBackgroundColor = ViewModel.CardPictureBackgroundColor.Name;
            // CloneCurrentValue gives the model its own brush holding the current value, so later
            // changes to the view model's brushes do not reach the saved ones.
            model.CardBackBackground = ViewModel.CardBackBackgroundColor.Brush.CloneCurrentValue();
            model.CardFrontBackground = ViewModel.CardFrontBackgroundColor.Brush.CloneCurrentValue();
            model.CardText = ViewModel.CardTextColor.Brush.CloneCurrentValue();
            model.CardBorder = ViewModel.CardBorderColor.Brush.CloneCurrentValue();
            model.CardPictureBackground = ViewModel.CardPictureBackgroundColor.Brush.CloneCurrentValue();
            model.CardFont = ViewModel.SelectedFontFace;
            //Font size
            if (ViewModel.IsSmallFont) model.FontSize = 12;
            if (ViewModel.IsMediumFont) model.FontSize = 16;
            if (ViewModel.IsBigFont) model.FontSize = 20;
            //Special stuff
            model.IsTimer = ViewModel.IsTimeAttack;
            Preferences.TimeToAnswer = ViewModel.TimeAttackTimer;
            Preferences.IsShowAnswer = ViewModel.IsShowAnswer;
            model.IsMenuMinimized = ViewModel.IsMenuMinimized;
            model.IsShowInstructions = ViewModel.IsShowInstructions;

            //Statistics.
            Preferences.IsStatisticsEnabled = ViewModel.IsStatisticsEnabled;
            Preferences.IsLimitedStatisticsEnabled = ViewModel.IsLimitedStatisticsEnabled;
            Preferences.IsStatisticsLimitDays = ViewModel.IsStatisticLimitDays;
            Preferences.IsStatisticsLimitSize = ViewModel.IsStatisticLimitSize;
            Preferences.StatisticsDaysLimitation = ViewModel.LimitDaysValue;
            Preferences.StatisticsSizeLimitation = ViewModel.LimitSizeValue;

            //Write Cards.
            Preferences.IsWriteIgnoreCase = ViewModel.IsWriteIgnoreCase;
            Preferences.IsWriteIgnoreSpecialChars = ViewModel.IsWriteIgnoreSpecialChars;
            Preferences.IsWriteIgnoreWhitespaces = ViewModel.IsWriteIgnoreWhitespaces;

            //Sorting.
            Preferences.IsSortByStatistic = ViewModel.IsSortByStatistic;
            Preferences.IsSortByRandom = ViewModel.IsSortByRandom;
            Preferences.IsSortByOrder = ViewModel.IsSortByOrder;
          

            //Test options.
            Preferences.IsShowButtonAudio = ViewModel.IsShowAudioButton;
            Preferences.IsLimitedOnStatistic = ViewModel.IsLimitedOnStatistic;

            //Direction.
            Preferences.DirectionBackFront = ViewModel.DirectionBackFront;
            Preferences.DirectionFrontBack = ViewModel.DirectionFrontBack;
            //Print options.
            Preferences.IsBold = ViewModel.IsBold;
            Preferences.IsItalic = ViewModel.IsItalic;
            Preferences.IsUnderline = ViewModel.IsUnderline;
            Preferences.IsStrikethrough = ViewModel.IsStrikethrough;
            Preferences.IsBullets = ViewModel.IsBullets;
            Preferences.IsNumbering = ViewModel.IsNumbering;
            Preferences.IsDecreaseIndent = ViewModel.IsDecreaseIndent;
            Preferences.IsIncreaseIndent = ViewModel.IsIncreaseIndent;
            Preferences.IsGrowFont = ViewModel.IsGrowFont;
            Preferences.IsShrinkFont = ViewModel.IsShrinkFont;
            Preferences.IsAlignCenter = ViewModel.IsAlignCenter;
            Preferences.IsAlignJustify = ViewModel.IsAlignJustify;
            Preferences.IsAlignLeft = ViewModel.IsAlignLeft;
            Preferences.IsAlignRight = ViewModel.IsAlignRight;
            Preferences.IsFontFace = ViewModel.IsFontFace;
            Preferences.IsFontSize = ViewModel.IsFontSize;
            Preferences.IsAutoTitle = ViewModel.IsAutoTitle;
            Preferences.IsFrontTitle = ViewModel.IsFrontTitle;
            Preferences.IsBackTitle = ViewModel.IsBackTitle;
            Preferences.IsNumbering = ViewModel.IsNumbering;
            Preferences.IsCategoryTitle = ViewModel.IsTitleCategory;
            // The audio device is rebuilt from the settings just applied.
            SystemContainer.Audio.ReInit();


        }
    }
}
