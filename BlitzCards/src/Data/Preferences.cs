/*
 * Holds the application's settings as static properties, so code such as TestController reads them
 * without an instance. Several settings also have an instance wrapper that reads and writes the
 * same static value and raises PropertyChanged, so an instance can serve as a binding source;
 * changes made straight through the static member raise no notification. Initialize assigns the
 * defaults, and assigning Language switches the UI culture through ChangeCulture.
 */
using System;
using System.Linq;
using WPFLocalizeExtension.Engine;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.ComponentModel;
using BlitzFramework.Presentation;
using System.Windows.Media.Animation;
using NAudio.Wave;

namespace BlitzCards.Data
{
    public class Preferences : NotifyPropertyChanged
    {
        /// <summary>
        /// Backing value for GridSplitterPosition, in device-independent pixels.
        /// </summary>
        public static double gridSplitterPosition { get; set; }
        /// <summary>
        /// The getter builds a pixel GridLength from the stored number; the setter keeps only
        /// value.Value, so a Star or Auto length is read back as a pixel length of that number.
        /// </summary>
        public GridLength GridSplitterPosition
        {
            get { return new GridLength(gridSplitterPosition); }
            set
            {
                gridSplitterPosition = value.Value;
                OnPropertyChanged("GridSplitterPosition");
            }
        }

        /// <summary>
        /// Unlike most settings this one is held per instance.
        /// </summary>
        private Visibility _registerVisibility;
        public Visibility RegisterVisibility
        {
            get { return _registerVisibility; }
            set
            {
                // Notifies only on an actual change.
                if (value != _registerVisibility)
                {
                    _registerVisibility = value;
                    OnPropertyChanged("RegisterVisibility");
                }
            }
        }
        public static SortDescription CardSortDescription { get; set; }
        public static SortDescription CategorySortDescription { get; set; }
        public static string ViewMode { get; set; }

        private static string language;
        /// <summary>
        /// Every assignment switches the localization culture at once through ChangeCulture.
        /// </summary>
        public static string Language
        {
            get { return language; }
            set
            {
                language = value;
                ChangeCulture();
            }
        }
        public static bool IsRegistered { get; set; }
        public static string RegisterName { get; set; }
        public static string RegisterKey { get; set; } = string.Empty;

        public static bool IsUpdateCheck { get; set; }
        /// <summary>
        /// Read by TestController to decide whether each question gets a countdown; IsTimer wraps
        /// it for binding.
        /// </summary>
        public static bool isTimer { get; set; }
        public static bool IsStatisticsEnabled { get; set; }
        public static bool IsLimitedStatisticsEnabled { get; set; }
        public static bool IsStatisticsLimitSize { get; set; }
        public static bool IsStatisticsLimitDays { get; set; }
        public static int StatisticsDaysLimitation { get; set; }
        public static int StatisticsSizeLimitation { get; set; }
        /// <summary>
        /// When on, a wrong answer makes the test component show the correct one.
        /// </summary>
        public static bool IsShowAnswer { get; set; }
        public static bool DirectionFrontBack { get; set; }
        public static bool DirectionBackFront { get; set; }
        public static bool IsAudioEnabled { get; set; }
        public static bool IsAudioSpeechEnabled { get; set; }
        public static bool IsAudioNotificationEnabled { get; set; } 
        public static bool IsAudioTTSEnabled { get; set; }
        public static bool SpeakFront { get; set; }
        public static bool SpeakBack { get; set; }
        public static string AudioIn { get; set; }
        public static string AudioOut { get; set; }
        public static string SpeechOut { get; set; }


        /// <summary>
        /// The General and Vocabulary flags for ChooseCorrect, WriteCorrect, Combine, YesNo and
        /// Recognize decide which test modes TestController may draw for a category of that style
        /// when IsAutoMode is off; the Listen flags are not read there.
        /// </summary>
        public static bool IsGeneralChooseCorrect { get; set; }
        public static bool IsGeneralListen { get; set; }
        public static bool IsGeneralCombine { get; set; }
        public static bool IsGeneralWriteCorrect { get; set; }
        public static bool IsGeneralYesNo { get; set; }
        public static bool IsGeneralRecognize { get; set; }
        public static bool IsVocabularyChooseCorrect { get; set; }
        public static bool IsVocabularyListen { get; set; }
        public static bool IsVocabularyCombine { get; set; }
        public static bool IsVocabularyWriteCorrect { get; set; }
        public static bool IsVocabularyYesNo { get; set; }
        public static bool IsVocabularyRecognize { get; set; }
        public static bool IsBold { get; set; }
        public static bool IsItalic { get; set; }
        public static bool IsUnderline { get; set; }
        public static bool IsIncreaseIndent { get; set; }
        public static bool IsDecreaseIndent { get; set; }
        public static bool IsAlignLeft { get; set; }
        public static bool IsAlignCenter { get; set; }
        public static bool IsAlignRight { get; set; }
        public static bool IsAlignJustify { get; set; }
        public static bool IsNumbering { get; set; }
        public static bool IsBullets { get; set; }
        public static bool IsShrinkFont { get; set; }
        public static bool IsGrowFont { get; set; }
        public static bool IsStrikethrough { get; set; }
        public static bool IsFontSize { get; set; }
        public static bool IsFontFace { get; set; }
        /// <summary>
        /// When on, test modes are chosen from each card's content instead of from the General and
        /// Vocabulary flags.
        /// </summary>
        public static bool IsAutoMode { get; set; }
        public static bool IsWriteIgnoreCase { get; set; }
        public static bool IsWriteIgnoreSpecialChars { get; set; }
        public static bool IsWriteIgnoreWhitespaces { get; set; }
        public static int PuzzleHeight { get; set; }
        public static int PuzzleWidth { get; set; }
        public static bool PuzzleDiagonal { get; set; }
        public static bool PuzzleReverse { get; set; }
        public static bool WordPuzzleFrontBack { get; set; }
        public static bool WordPuzzleBackFront { get; set; }
        public static bool IsAutoTitle { get; set; }
        public static bool IsCategoryTitle { get; set; }
        public static bool IsFrontTitle { get; set; }
        public static bool IsBackTitle { get; set; }

        /// <summary>
        /// Instance wrapper over the static isShowTitle with change notification; FontSize,
        /// IsShowInstructions, CardFont, the card brushes, IsMenuMinimized and IsTimer follow the
        /// same pattern.
        /// </summary>
        public bool IsShowTitle
        {
            get
            {
                return isShowTitle;
            }
            set
            {
                isShowTitle = value;
                OnPropertyChanged("IsShowTitle");
            }
        }


        public static bool isShowTitle { get; set; }
        public static string WorkDir { get; set; }
        public static string CardFrontBackgroundColor { get; set; }
        public static string CardBackBackgroundColor { get; set; }
        public static string CardTextColor { get; set; }
        public static string CardBorderColor { get; set; }
        public static string CardPictureBackgroundColor { get; set; }

        /// <summary>
        /// Brushes paired with the color name strings above; Initialize gives both the same default
        /// colors.
        /// </summary>
        public static SolidColorBrush cardFrontBackground { get; set; }
        public static SolidColorBrush cardBackBackground { get; set; }
        public static SolidColorBrush cardText { get; set; }
        public static SolidColorBrush cardBorder { get; set; }
        public static SolidColorBrush cardPictureBackground { get; set; }
        public static int fontSize { get; set; }
        public int FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
                OnPropertyChanged("FontSize");
            }
        }

        public static bool isMenuMinimized { get; set; }

        public static bool isShowInstructions { get; set; }
        public bool IsShowInstructions
        {
            get
            {
                return isShowInstructions;
            }
            set
            {
                isShowInstructions = value;
                OnPropertyChanged("IsShowInstructions");
            }
        }

        public static FontFamily cardFont { get; set; }
        public FontFamily CardFont
        {
            get { return cardFont; }
            set
            {
                cardFont = value;
                OnPropertyChanged("CardFont");
            }
        }

        public SolidColorBrush CardFrontBackground
        {
            get { return cardFrontBackground; }
            set
            {
                cardFrontBackground = value;
                OnPropertyChanged("CardFrontBackground");
            }
        }

        public SolidColorBrush CardBackBackground
        {
            get { return cardBackBackground; }
            set
            {
                cardBackBackground = value;
                OnPropertyChanged("CardBackBackground");
            }
        }

        public SolidColorBrush CardText
        {
            get { return cardText; }
            set
            {
                cardText = value;
                OnPropertyChanged("CardText");
            }
        }

        public SolidColorBrush CardBorder
        {
            get { return cardBorder; }
            set
            {
                cardBorder = value;
                OnPropertyChanged("CardBorder");
            }
        }

        public SolidColorBrush CardPictureBackground
        {
            get { return cardPictureBackground; }
            set
            {
                cardPictureBackground = value;
                OnPropertyChanged("CardPictureBackground");
            }
        }

        public bool IsMenuMinimized
        {
            get
            {
                return  isMenuMinimized;
            }
            set
            {
                isMenuMinimized = value;
                OnPropertyChanged("IsMenuMinimized");
            }
        }

        public bool IsTimer
        {
            get
            {
                return isTimer;
            }
            set
            {
                isTimer = value;
                OnPropertyChanged("IsTimer");
            }
        }

        public static bool IsLimitedOnStatistic { get; set; }
        public static bool IsShowButtonAudio { get; set; }
        public static bool IsSortByStatistic { get; set; }
        public static bool IsSortByRandom { get; set; }
        public static bool IsSortByOrder { get; set; }
        /// <summary>
        /// Seconds per question: TestController counts one-second ticks down from this value.
        /// </summary>
        public static int TimeToAnswer { get; set; }

        public static int Latency { get; set; }

        public static int Volume { get; set; }

        /// <summary>
        /// When false, TestController shows the result overlay by setting its opacity directly
        /// around the result storyboard.
        /// </summary>
        public static bool IsFX { get; set; }

        /// <summary>
        /// Sets the defaults. Assignments through instance wrappers (RegisterVisibility,
        /// GridSplitterPosition, IsTimer, IsMenuMinimized, IsShowInstructions) raise
        /// PropertyChanged, while those written to static members such as fontSize or isShowTitle
        /// do not.
        /// </summary>
        public void Initialize()
        {
            IsRegistered = false;
            RegisterName = string.Empty;
            RegisterVisibility = Visibility.Visible;
            IsFX = true;
            CardSortDescription = new SortDescription("Header", ListSortDirection.Ascending);
            CategorySortDescription = new SortDescription("Title", ListSortDirection.Ascending);
            // Stored as the number 200 and read back as a 200-pixel length.
            GridSplitterPosition = new GridLength(200);
            ViewMode = "CardView";

            // Settings folder under the user's roaming application data.
            WorkDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\BlitzCards\";
            // Runs ChangeCulture, which applies the en-US culture.
            Language = "English";
            CardFrontBackgroundColor = "Brown";
            CardBackBackgroundColor = "Brown";
            CardTextColor = "Yellow";
            CardBorderColor = "Black";
            CardPictureBackgroundColor = "Azure";
            DirectionFrontBack = true;
            IsAutoTitle = true;
            IsBold = true;
            IsItalic = true;
            IsUnderline = true;
            IsStrikethrough = true;
            IsBullets = true;
            IsGrowFont = true;
            IsAlignCenter = true;
            IsAlignJustify = true;
            IsAlignLeft = true;
            IsAlignRight = true;
            IsIncreaseIndent = true;
            IsDecreaseIndent = true;
            IsNumbering = true;
            IsShrinkFont = true;
            IsFontFace = true;
            IsFontSize = true;
            IsAutoMode = true;
            IsAutoTitle = true;
            IsNumbering = true;
            IsCategoryTitle = true;
            IsFrontTitle = true;
            Latency = 100;
            Volume = 100;
            IsAudioEnabled = true;
            IsAudioNotificationEnabled = true;
            IsAudioSpeechEnabled = true;
            IsAudioTTSEnabled = true;
            SpeakBack = true;

            // Device defaults are taken only when at least one device exists, so a machine without
            // audio hardware leaves AudioIn and AudioOut unset.
            if (WaveIn.DeviceCount > 0)
            {
                AudioIn = WaveIn.GetCapabilities(0).ProductName;
            }

            if (WaveOut.DeviceCount > 0)
            {
                AudioOut = DirectSoundOut.Devices.First().Description;
            }

            // The first installed voice becomes the speech output when any voice is available.
            var voices = SystemContainer.SpeechManager.GetVoices();
            if (voices.Count() > 0)
            {
                SpeechOut = voices.First().VoiceInfo.Name;
            }


            // The YesNo and Recognize flags of both styles are not assigned here, so unless set
            // elsewhere they stay false and those modes are excluded when auto mode is off.
            IsGeneralChooseCorrect = true;
            IsGeneralCombine = true;
            IsGeneralListen = true;
            IsGeneralWriteCorrect = true;
            IsVocabularyChooseCorrect = true;
            IsVocabularyCombine = true;
            IsVocabularyListen = true;
            IsVocabularyWriteCorrect = true;
            isShowTitle = true;
            IsTimer = false;
            // 20 seconds per question once the timer is enabled.
            TimeToAnswer = 20;
            fontSize = 12;
            IsMenuMinimized = false;
            IsShowInstructions = true;
            StatisticsDaysLimitation = 100;
            StatisticsSizeLimitation = 5000;
            PuzzleWidth = 30;
            PuzzleHeight = 20;
            PuzzleDiagonal = true;
            PuzzleReverse = false;
            WordPuzzleFrontBack = true;
            WordPuzzleBackFront = false;
            // Replaces the empty RegisterName assigned at the start of this method.
            RegisterName = "UNREGISTERED";
            IsStatisticsEnabled = true;
            IsLimitedStatisticsEnabled = true ;
            IsStatisticsLimitSize = true;
            IsSortByStatistic = true;
            // The shared Brushes are frozen; CloneCurrentValue gives these settings their own
            // brush instances.
            cardFrontBackground = System.Windows.Media.Brushes.Brown.CloneCurrentValue();
            cardBackBackground = System.Windows.Media.Brushes.Brown.CloneCurrentValue();
            cardText = System.Windows.Media.Brushes.Yellow.CloneCurrentValue();
            cardBorder = System.Windows.Media.Brushes.Black.CloneCurrentValue();
            cardPictureBackground = System.Windows.Media.Brushes.Azure.CloneCurrentValue();
            // The default card font is the system status bar font.
            cardFont = SystemFonts.StatusFontFamily;
        }

        /// <summary>
        /// Maps the stored display name to its culture and applies it to LocalizeDictionary; a name
        /// not listed leaves the current culture as it is.
        /// </summary>
        public static void ChangeCulture()
        {
            if (Language.Equals("English"))
            {
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo("en-US");
            }

            if (Language.Equals("Deutsch"))
            {
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo("de-DE");
            }

            if (Language.Equals("Espanol"))
            {
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo("es-ES");
            }

            if (Language.Equals("Française"))
            {
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo("fr-FR");
            }

            if (Language.Equals("Nederlands"))
            {
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo("nl-NL");
            }

            if (Language.Equals("Русский"))
            {
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo("ru-RU");
            }

            if (Language.Equals("Türk"))
            {
                LocalizeDictionary.Instance.Culture = CultureInfo.GetCultureInfo("tr-TR");
            }
        }


    }
}
