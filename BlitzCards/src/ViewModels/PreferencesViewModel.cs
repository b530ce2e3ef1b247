/*
 * Holds an editable copy of the application's settings for a preferences dialog. The constructor
 * reads each value from the static Preferences class into a field-backed property whose setter
 * raises OnPropertyChanged. It also fills the choice lists: speech voices, NAudio capture and
 * playback devices, the named WPF brushes and the system fonts. Several setters keep groups of
 * options consistent by clearing their siblings when one turns on, so the order in which the
 * constructor assigns values decides which option wins. The direction and speak flags make OkCmd
 * re-query OnCanOk, which keeps OK disabled until at least one flag of each pair is set. The
 * reset-statistics and work-directory commands only raise events and leave the work to
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using BlitzCards.Data;
using System.Windows.Media;
using System.Reflection;
using System.Speech.Synthesis;
using BlitzFramework.Presentation;
using BlitzFramework.Command;

namespace BlitzCards.ViewModels
{
    /// <summary>
    /// Most properties follow one pattern: a private field holds the value, and the setter stores
    /// it and then raises OnPropertyChanged with the property's own name so bound controls refresh.
    /// Getters never compute anything. Only the setters commented below do more, and a few plain
    /// auto-properties raise no notification at all.
    /// </summary>
    public class PreferencesViewModel : DialogViewModel
    {
        /// <summary>
        /// Plain auto-property with no change notification, so assigning it later from code does
        /// not refresh a binding. The constructor loads it from Preferences.Language as a string,
        /// not as an index into Languages.
        /// </summary>
        public string selectedLanguage { get; set; }
        /// <summary>
        /// Fixed list of seven names, set once in the constructor. Nothing here checks that
        /// selectedLanguage is one of them.
        /// </summary>
        public string[] Languages { get; set; }
        

        /// <summary>
        /// Backing field for WorkDir, loaded from Preferences.WorkDir. The SelectWorkDir command
        /// only raises an event, so any new folder arrives by a subscriber assigning WorkDir.
        /// </summary>
        string workDir;
        /// <summary>
        /// The working directory shown in the view
        /// </summary>
        public string WorkDir
        {
            get
            {
                return workDir;
            }

            set
            {
                workDir = value;
                OnPropertyChanged("WorkDir");
            }
        }

        bool isFx;
        /// <summary>
        /// Loaded from Preferences.IsFX. Like the flags after it, the setter stores the value and
        /// notifies, with no side effects.
        /// </summary>
        public bool IsFx
        {
            get
            {
                return isFx;
            }
            set
            {
                isFx = value;
                OnPropertyChanged("IsFx");
            }
        }

        bool isShowInstructions;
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

        bool isShowTitle;
        /// <summary>
        /// Loaded from Preferences.isShowTitle near the top of the constructor, before the voice
        /// and device lists are built.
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

        bool isCategoryTitle;
        /// <summary>
        /// The constructor never assigns this property, so it starts false.
        /// Preferences.IsCategoryTitle is loaded into IsTitleCategory instead.
        /// </summary>
        public bool IsCategoryTitle
        {
            get
            {
                return isCategoryTitle;
            }
            set
            {
                isCategoryTitle = value;
                OnPropertyChanged("IsCategoryTitle");
            }
        }

        bool isFrontTitle;
        public bool IsFrontTitle
        {
            get
            {
                return isFrontTitle;
            }
            set
            {
                isFrontTitle = value;
                OnPropertyChanged("IsFrontTitle");
            }
        }

        bool isBackTitle;
        public bool IsBackTitle
        {
            get
            {
                return isBackTitle;
            }
            set
            {
                isBackTitle = value;
                OnPropertyChanged("IsBackTitle");
            }
        }

        bool isBold;
        /// <summary>
        /// The text-formatting flags from here on are each loaded from the Preferences member of
        /// the same name. The setters accept any combination, so several alignment flags can be
        /// true at once.
        /// </summary>
        public bool IsBold
        {
            get
            {
                return isBold;
            }
            set
            {
                isBold = value;
                OnPropertyChanged("IsBold");
            }
        }

        bool isItalic;
        public bool IsItalic
        {
            get
            {
                return isItalic;
            }
            set
            {
                isItalic = value;
                OnPropertyChanged("IsItalic");
            }
        }

        bool isUnderline;
        public bool IsUnderline
        {
            get
            {
                return isUnderline;
            }
            set
            {
                isUnderline = value;
                OnPropertyChanged("IsUnderline");
            }
        }

        bool isIncreaseIndent;
        public bool IsIncreaseIndent
        {
            get
            {
                return isIncreaseIndent;
            }
            set
            {
                isIncreaseIndent = value;
                OnPropertyChanged("IsIncreaseIndent");
            }
        }

        bool isDecreaseIndent;
        public bool IsDecreaseIndent
        {
            get
            {
                return isDecreaseIndent;
            }
            set
            {
                isDecreaseIndent = value;
                OnPropertyChanged("IsDecreaseIndent");
            }
        }

        bool isGrowFont;
        public bool IsGrowFont
        {
            get
            {
                return isGrowFont;
            }
            set
            {
                isGrowFont = value;
                OnPropertyChanged("IsGrowFont");
            }
        }

        bool isShrinkFont;
        public bool IsShrinkFont
        {
            get
            {
                return isShrinkFont;
            }
            set
            {
                isShrinkFont = value;
                OnPropertyChanged("IsShrinkFont");
            }
        }

        bool isNumbering;
        public bool IsNumbering
        {
            get
            {
                return isNumbering;
            }
            set
            {
                isNumbering = value;
                OnPropertyChanged("IsNumbering");
            }
        }

        bool isBullets;
        public bool IsBullets
        {
            get
            {
                return isBullets;
            }
            set
            {
                isBullets = value;
                OnPropertyChanged("IsBullets");
            }
        }

        bool isAlignLeft;
        public bool IsAlignLeft
        {
            get
            {
                return isAlignLeft;
            }
            set
            {
                isAlignLeft = value;
                OnPropertyChanged("IsAlignLeft");
            }
        }

        bool isAlignRight;
        public bool IsAlignRight
        {
            get
            {
                return isAlignRight;
            }
            set
            {
                isAlignRight = value;
                OnPropertyChanged("IsAlignRight");
            }
        }

        bool isAlignCenter;
        public bool IsAlignCenter
        {
            get
            {
                return isAlignCenter;
            }
            set
            {
                isAlignCenter = value;
                OnPropertyChanged("IsAlignCenter");
            }
        }

        bool isAlignJustify;
        public bool IsAlignJustify
        {
            get
            {
                return isAlignJustify;
            }
            set
            {
                isAlignJustify = value;
                OnPropertyChanged("IsAlignJustify");
            }
        }

        bool isAutoTitle;
        /// <summary>
        /// Loaded from Preferences.IsAutoTitle together with the front and back title flags.
        /// </summary>
        public bool IsAutoTitle
        {
            get
            {
                return isAutoTitle;
            }
            set
            {
                isAutoTitle = value;
                OnPropertyChanged("IsAutoTitle");
            }
        }

        bool isStrikethrough;
        public bool IsStrikethrough
        {
            get
            {
                return isStrikethrough;
            }
            set
            {
                isStrikethrough = value;
                OnPropertyChanged("IsStrikethrough");
            }
        }

        bool isTitleCategory;
        /// <summary>
        /// Filled from Preferences.IsCategoryTitle, not from a member named IsTitleCategory.
        /// </summary>
        public bool IsTitleCategory
        {
            get
            {
                return isTitleCategory;
            }
            set
            {
                isTitleCategory = value;
                OnPropertyChanged("IsTitleCategory");
            }
        }

        bool isTitleNumbering;
        /// <summary>
        /// Not assigned by the constructor, so it starts false.
        /// </summary>
        public bool IsTitleNumbering
        {
            get
            {
                return isTitleNumbering;
            }
            set
            {
                isTitleNumbering = value;
                OnPropertyChanged("IsTitleNumbering");
            }
        }

        bool isFontSize;
        public bool IsFontSize
        {
            get
            {
                return isFontSize;
            }
            set
            {
                isFontSize = value;
                OnPropertyChanged("IsFontSize");
            }
        }

        bool isFontFace;
        public bool IsFontFace
        {
            get
            {
                return isFontFace;
            }
            set
            {
                isFontFace = value;
                OnPropertyChanged("IsFontFace");
            }
        }
    

        /// <summary>
        /// Both mode sets are replaced in the constructor by new TestModes objects filled flag by
        /// flag from the General and Vocabulary preferences. These are auto-properties, so swapping
        /// in another object later does not notify the view.
        /// </summary>
        public TestModes GeneralModes { get; set; }
        public TestModes VocabularyModes { get; set; }

        bool directionFrontBack;
        /// <summary>
        /// Besides notifying, the setter makes OkCmd re-query OnCanOk, because OK is allowed only
        /// while this flag or DirectionBackFront is true. The constructor assigns it, so OkCmd must
        /// already be non-null at that point or this line throws.
        /// </summary>
        public bool DirectionFrontBack
        {
            get
            {
                return directionFrontBack;
            }
            set
            {
                directionFrontBack = value;
                OkCmd.RaiseCanExecuteChanged();
                OnPropertyChanged("DirectionFrontBack");
            }
        }


        bool directionBackFront;
        /// <summary>
        /// Same as DirectionFrontBack: every change makes OkCmd re-evaluate OnCanOk before the view
        /// is notified.
        /// </summary>
        public bool DirectionBackFront
        {
            get
            {
                return directionBackFront;
            }
            set
            {
                directionBackFront = value;
                OkCmd.RaiseCanExecuteChanged();
                OnPropertyChanged("DirectionBackFront");
            }
        }

        int timeAttackTimer;
        /// <summary>
        /// Loaded from Preferences.TimeToAnswer. The setter accepts any int, including zero or
        /// negative values, and passes it straight to the view.
        /// </summary>
        public int TimeAttackTimer
        {
            get
            {
                return timeAttackTimer;
            }
            set
            {
                timeAttackTimer = value;
                OnPropertyChanged("TimeAttackTimer");
            }
        }

        bool isTimeAttack;
        public bool IsTimeAttack
        {
            get
            {
                return isTimeAttack;
            }
            set
            {
                isTimeAttack = value;
                OnPropertyChanged("IsTimeAttack");
            }
        }

        bool isAutoMode;
        /// <summary>
        /// Also sets IsChooseModes to the inverse through its property, so both notify. For
        /// example, true turns choose-modes off and false turns it on. The constructor does not
        /// load IsChooseModes separately, so its value comes only from here unless set directly.
        /// </summary>
        public bool IsAutoMode
        {
            get
            {
                return isAutoMode;
            }
            set
            {
                isAutoMode = value;
                IsChooseModes = !value;
                OnPropertyChanged("IsAutoMode");
            }
        }

        bool isChooseModes;
        /// <summary>
        /// Driven by IsAutoMode. Setting it on its own does not update IsAutoMode in return.
        /// </summary>
        public bool IsChooseModes
        {
            get
            {
                return isChooseModes;
            }
            set
            {
                isChooseModes = value;
                OnPropertyChanged("IsChooseModes");
            }
        }

        bool isShowAnswer;
        public bool IsShowAnswer
        {
            get
            {
                return isShowAnswer;
            }
            set
            {
                isShowAnswer = value;
                OnPropertyChanged("IsShowAnswer");
            }
        }

        bool isWriteIgnoreCase;
        public bool IsWriteIgnoreCase
        {
            get
            {
                return isWriteIgnoreCase;
            }
            set
            {
                isWriteIgnoreCase = value;
                OnPropertyChanged("IsWriteIgnoreCase");
            }
        }

        bool isWriteIgnoreSpecialChars;
        public bool IsWriteIgnoreSpecialChars
        {
            get
            {
                return isWriteIgnoreSpecialChars;
            }
            set
            {
                isWriteIgnoreSpecialChars = value;
                OnPropertyChanged("IsWriteIgnoreSpecialChars");
            }
        }

        bool isWriteIgnoreWhitespaces;
        public bool IsWriteIgnoreWhitespaces
        {
            get
            {
                return isWriteIgnoreWhitespaces;
            }
            set
            {
                isWriteIgnoreWhitespaces = value;
                OnPropertyChanged("IsWriteIgnoreWhitespaces");
            }
        }

        bool isShowAudioButton;
        public bool IsShowAudioButton
        {
            get
            {
                return isShowAudioButton;
            }
            set
            {
                isShowAudioButton = value;
                OnPropertyChanged("IsShowAudioButton");
            }
        }

        bool isSortByStatistic;
        /// <summary>
        /// The three sort modes act like a radio group. Turning this one on clears the order and
        /// random flags by writing their fields directly, so no PropertyChanged is raised for them
        /// and a bound control keeps its old display until it rereads. Turning it off clears
        /// nothing, so all three can end up false.
        /// </summary>
        public bool IsSortByStatistic
        {
            get
            {
                return isSortByStatistic;
            }
            set
            {
                isSortByStatistic = value;
                if (value)
                {
                    isSortByOrder = false;
                    _IsSortByRandom = false;
                }
                OnPropertyChanged("IsSortByStatistic");
            }
        }

        bool isSortByOrder;
        /// <summary>
        /// Mirror of IsSortByStatistic: true clears the statistic and random fields without
        /// notifying for them, and false touches nothing else.
        /// </summary>
        public bool IsSortByOrder
        {
            get
            {
                return isSortByOrder;
            }
            set
            {
                isSortByOrder = value;
                if (value)
                {
                    isSortByStatistic = false;
                    _IsSortByRandom = false;
                }
                OnPropertyChanged("IsSortByOrder");
            }
        }

        int puzzleHeight;
        /// <summary>
        /// Loaded from Preferences.PuzzleHeight. Like PuzzleWidth, the setter accepts any int
        /// without bounds.
        /// </summary>
        public int PuzzleHeight
        {
            get
            {
                return puzzleHeight;
            }
            set
            {
                puzzleHeight = value;
                OnPropertyChanged("PuzzleHeight");
            }
        }

        int puzzleWidth;
        public int PuzzleWidth
        {
            get
            {
                return puzzleWidth;
            }
            set
            {
                puzzleWidth = value;
                OnPropertyChanged("PuzzleWidth");
            }
        }


        bool puzzleDiagonal;
        public bool PuzzleDiagonal
        {
            get
            {
                return puzzleDiagonal;
            }
            set
            {
                puzzleDiagonal = value;
                OnPropertyChanged("PuzzleDiagonal");
            }
        }

        bool puzzleReverse;
        public bool PuzzleReverse
        {
            get
            {
                return puzzleReverse;
            }
            set
            {
                puzzleReverse = value;
                OnPropertyChanged("PuzzleReverse");
            }
        }

        bool wordPuzzleBackFront;
        /// <summary>
        /// The two word-puzzle directions exclude each other only when one is turned on. The other
        /// field is cleared without its own notification, and turning this off leaves the other
        /// flag as it is, so both may be false.
        /// </summary>
        public bool WordPuzzleBackFront
        {
            get
            {
                return wordPuzzleBackFront;
            }
            set
            {
                if (value)
                {
                    wordPuzzleFrontBack = false;
                }
                wordPuzzleBackFront = value;
                OnPropertyChanged("WordPuzzleBackFront");
                
            }
        }

        bool wordPuzzleFrontBack;
        /// <summary>
        /// Same rule as WordPuzzleBackFront, with the roles of the two fields swapped.
        /// </summary>
        public bool WordPuzzleFrontBack
        {
            get
            {
                return wordPuzzleFrontBack;
            }
            set
            {
                if (value)
                {
                    wordPuzzleBackFront = false;
                }
                wordPuzzleFrontBack = value;
                OnPropertyChanged("WordPuzzleFrontBack");
            }
        }

        bool isStatisticsEnabled;
        public bool IsStatisticsEnabled
        {
            get
            {
                return isStatisticsEnabled;
            }
            set
            {
                isStatisticsEnabled = value;
                OnPropertyChanged("IsStatisticsEnabled");
            }
        }

        bool isStatisticLimitDays;
        /// <summary>
        /// This flag and IsStatisticLimitSize are independent. Nothing here makes them exclusive,
        /// so both limits can be on together.
        /// </summary>
        public bool IsStatisticLimitDays
        {
            get
            {
                return isStatisticLimitDays;
            }
            set
            {
                isStatisticLimitDays = value;
                OnPropertyChanged("IsStatisticLimitDays");
            }
        }

        bool isStatisticLimitSize;
        public bool IsStatisticLimitSize
        {
            get
            {
                return isStatisticLimitSize;
            }
            set
            {
                isStatisticLimitSize = value;
                OnPropertyChanged("IsStatisticLimitSize");
            }
        }

        bool isLimitedStatisticsEnabled;
        public bool IsLimitedStatisticsEnabled
        {
            get
            {
                return isLimitedStatisticsEnabled;
            }
            set
            {
                isLimitedStatisticsEnabled = value;
                OnPropertyChanged("IsLimitedStatisticsEnabled");
            }
        }

        int limitDaysValue;
        /// <summary>
        /// The constructor first writes 100 to the field directly, then assigns this property again
        /// from Preferences.StatisticsDaysLimitation, so the loaded value is what the view shows.
        /// </summary>
        public int LimitDaysValue
        {
            get
            {
                return limitDaysValue;
            }
            set
            {
                limitDaysValue = value;
                OnPropertyChanged("LimitDaysValue");
            }
        }

        int _LimitSizeValue;
        /// <summary>
        /// Unlike most setters here, this one notifies only when the value actually changes.
        /// Assigning the current number is a no-op.
        /// </summary>
        public int LimitSizeValue
        {
            get
            {
                return _LimitSizeValue;
            }
            set
            {
                if (_LimitSizeValue != value)
                {
                    _LimitSizeValue = value;
                    OnPropertyChanged("LimitSizeValue");
                }
            }
        }
       
        int latency;
        /// <summary>
        /// Loaded from Preferences.Latency. No unit or range is applied here.
        /// </summary>
        public int Latency
        {
            get
            {
                return latency;
            }
            set
            {
                latency = value;
                OnPropertyChanged("Latency");
            }
        }

        int volume;
        public int Volume
        {
            get
            {
                return volume;
            }
            set
            {
                volume = value;
                OnPropertyChanged("Volume");
            }
        }

        string audioIn;
        /// <summary>
        /// Holds a device name string, not an index. AudioIns lists capture devices by product
        /// name, and any stored name is kept even if no current device matches it.
        /// </summary>
        public string AudioIn
        {
            get
            {
                return audioIn;
            }
            set
            {
                audioIn = value;
                OnPropertyChanged("AudioIn");
            }
        }

        string audioOut;
        public string AudioOut
        {
            get
            {
                return audioOut;
            }
            set
            {
                audioOut = value;
                OnPropertyChanged("AudioOut");
            }
        }



        List<string> audioIns;
        /// <summary>
        /// Replaced as a whole list in the constructor. Changing items inside the list raises no
        /// notification, because only the setter calls OnPropertyChanged.
        /// </summary>
        public List<string> AudioIns
        {
            get
            {
                return audioIns;
            }
            set
            {
                audioIns = value;
                OnPropertyChanged("AudioIns");
            }
        }

        List<string> audioOuts;
        public List<string> AudioOuts
        {
            get
            {
                return audioOuts;
            }
            set
            {
                audioOuts = value;
                OnPropertyChanged("AudioOuts");
            }
        }

        bool isAudioEnabled;
        /// <summary>
        /// Turning audio off also switches notifications and speech off through their properties,
        /// so both notify. Turning it on restores neither of them, and the TTS flag is left alone
        /// either way.
        /// </summary>
        public bool IsAudioEnabled
        {
            get
            {
                return isAudioEnabled;
            }
            set
            {
                isAudioEnabled = value;
                if (!value)
                {
                    IsAudioNotificationEnabled = IsAudioSpeechEnabled = value;
                }
                OnPropertyChanged("IsAudioEnabled");
            }
        }

        List<string> speechOuts;
        /// <summary>
        /// Names of the enabled installed voices, gathered in the constructor. SpeechOut holds one
        /// of these names as a string.
        /// </summary>
        public List<string> SpeechOuts
        {
            get
            {
                return speechOuts;
            }
            set
            {
                speechOuts = value;
                OnPropertyChanged("SpeechOuts");
            }
        }

        string speechOut;
        public string SpeechOut
        {
            get
            {
                return speechOut;
            }
            set
            {
                speechOut = value;
                OnPropertyChanged("SpeechOut");
            }
        }


        bool isAudioSpeechEnabled;
        /// <summary>
        /// Cleared automatically when IsAudioEnabled is set false. Otherwise the setter only stores
        /// and notifies.
        /// </summary>
        public bool IsAudioSpeechEnabled
        {
            get
            {
                return isAudioSpeechEnabled;
            }
            set
            {
                isAudioSpeechEnabled = value;
                OnPropertyChanged("IsAudioSpeechEnabled");
            }
        }

        bool isAudioTTSEnabled;
        /// <summary>
        /// Loaded from Preferences.IsAudioTTSEnabled. Unlike speech and notifications,
        /// IsAudioEnabled does not clear it.
        /// </summary>
        public bool IsAudioTTSEnabled
        {
            get
            {
                return isAudioTTSEnabled;
            }
            set
            {
                isAudioTTSEnabled = value;
                OnPropertyChanged("IsAudioTTSEnabled");
            }
        }

        bool isAudioNotificationEnabled;
        public bool IsAudioNotificationEnabled
        {
            get
            {
                return isAudioNotificationEnabled;
            }
            set
            {
                isAudioNotificationEnabled = value;
                OnPropertyChanged("IsAudioNotificationEnabled");
            }
        }

        bool speakFront;
        /// <summary>
        /// Triggers OkCmd.RaiseCanExecuteChanged because OnCanOk needs SpeakFront or SpeakBack to
        /// be true. The constructor sets SpeakBack first and then SpeakFront, and each call
        /// re-queries OnCanOk.
        /// </summary>
        public bool SpeakFront
        {
            get
            {
                return speakFront;
            }
            set
            {
                speakFront = value;
                OkCmd.RaiseCanExecuteChanged();
                OnPropertyChanged("SpeakFront");
            }
        }


        bool speakBack;
        public bool SpeakBack
        {
            get
            {
                return speakBack;
            }
            set
            {
                speakBack = value;
                OkCmd.RaiseCanExecuteChanged();
                OnPropertyChanged("SpeakBack");
            }
        }

        bool _IsLimitedOnStatistic;
        /// <summary>
        /// Acts only on a real change. Turning it on clears the random-sort field: since value is
        /// true, !value writes false, and IsSortByRandom gets no notification. Together with
        /// IsSortByRandom's own clearing, whichever of the two was set true last is the one left
        /// true.
        /// </summary>
        public bool IsLimitedOnStatistic
        {
            get
            {
                return _IsLimitedOnStatistic;
            }
            set
            {
                if (_IsLimitedOnStatistic != value)
                {
                    _IsLimitedOnStatistic = value;

                    if (value)
                    {
                        _IsSortByRandom = !value;
                    }
                    OnPropertyChanged("IsLimitedOnStatistic");
                }
            }
        }

        bool _IsSortByRandom;
        /// <summary>
        /// Acts only on a real change. Turning it on clears the order, statistic and
        /// limited-on-statistic fields directly, without raising their notifications. Turning it
        /// off clears nothing.
        /// </summary>
        public bool IsSortByRandom
        {
            get
            {
                return _IsSortByRandom;
            }
            set
            {
                if (_IsSortByRandom != value)
                {
                    _IsSortByRandom = value;

                    if (value)
                    {
                        isSortByOrder = false;
                        isSortByStatistic = false;
                    }

                    if (value)
                    {
                        _IsLimitedOnStatistic = !value;
                    }

                    OnPropertyChanged("IsSortByRandom");
                }
            }
        }

        /// <summary>
        /// Reads every setting from the static Preferences class and queries the speech manager and
        /// NAudio for the voices and devices to offer. Many setters clear their siblings, so the
        /// order of the assignments below decides the result when stored flags conflict. OkCmd must
        /// exist before the direction and speak properties are assigned.
        /// </summary>
        public PreferencesViewModel()
        {
            limitDaysValue = 100;
            // Both commands wrap methods that only raise events. The actual statistics reset and
            // folder picking happen in whatever subscribes.
            ResetStatisticsCmd = new DelegateCommand(OnResetStatistic);
            SelectWorkDir = new DelegateCommand(OnSelectWorkDir);

            Languages = new string[] 
            {
                "Deutsch", 
                "English",
                "Espanol",
                "Française",
                "Nederlands",
                "Русский",
                "Türk"
            };

            IsShowTitle = Preferences.isShowTitle;
            IsFx = Preferences.IsFX;

            // Only voices whose Enabled flag is true are listed, each by VoiceInfo.Name. A stored
            // SpeechOut that names a disabled voice is still assigned below.
            var voices = SystemContainer.SpeechManager.GetVoices();
            List<string> voiceNames = new List<string>();
            foreach (var voice in voices)
            {
                if (voice.Enabled)
                {
                    voiceNames.Add(voice.VoiceInfo.Name);
                }
            }

            SpeechOuts = voiceNames;
            SpeechOut = Preferences.SpeechOut;
            IsAudioTTSEnabled = Preferences.IsAudioTTSEnabled;
            SpeakBack = Preferences.SpeakBack;
            SpeakFront = Preferences.SpeakFront;

            List<string> inputs = new List<string>();
                // Capture devices are numbered from 0 to WaveIn.DeviceCount minus one, and each is
                // listed by the ProductName of its capabilities. With no devices the loop does not
                // run and the list is empty.
                for (int i = 0; i < NAudio.Wave.WaveIn.DeviceCount; i++)
                {
                    inputs.Add(NAudio.Wave.WaveIn.GetCapabilities(i).ProductName);
                }
            AudioIns = inputs;
            List<string> outputs = new List<string>();
           
                // Playback devices come from DirectSoundOut.Devices and are listed by Description,
                // so AudioOut is compared against descriptions, not capture product names.
                foreach (var device in NAudio.Wave.DirectSoundOut.Devices)
                {
                    outputs.Add(device.Description);
                }

                AudioOuts = outputs;

                // The lists are assigned before the selected names, and a stored name is kept as
                // is even if it is missing from the current lists.
                AudioIn = Preferences.AudioIn;
                AudioOut = Preferences.AudioOut;
                Latency = Preferences.Latency;
                Volume = Preferences.Volume;
            

            selectedLanguage = Preferences.Language;
            WorkDir = Preferences.WorkDir;

            // IsAudioEnabled is loaded before the notification and speech flags, so their stored
            // values are kept even when audio is disabled. If the order were reversed, a false
            // IsAudioEnabled would switch both off.
            IsAudioEnabled=Preferences.IsAudioEnabled;
            IsAudioNotificationEnabled = Preferences.IsAudioNotificationEnabled;
            IsAudioSpeechEnabled = Preferences.IsAudioSpeechEnabled;

            // Each stored color is a name that must equal a property name of
            // System.Windows.Media.Brushes, for example "White". First throws
            // InvalidOperationException when no item matches. Reading Brushes here also builds the
            // list on first use.
            CardBackBackgroundColor = Brushes.First(item => item.Name == Data.Preferences.CardBackBackgroundColor);
            CardFrontBackgroundColor = Brushes.First(item => item.Name == Data.Preferences.CardFrontBackgroundColor);
            CardTextColor = Brushes.First(item => item.Name == Data.Preferences.CardTextColor);
            CardBorderColor = Brushes.First(item => item.Name == Data.Preferences.CardBorderColor);            
            CardPictureBackgroundColor = Brushes.First(item => item.Name == Data.Preferences.CardPictureBackgroundColor);
            // Assigned directly from Preferences.cardFont and not checked against FontFaces.
            SelectedFontFace = Data.Preferences.cardFont;

            // Loading IsAutoMode also sets IsChooseModes to its inverse.
            IsAutoMode = Data.Preferences.IsAutoMode;
            GeneralModes  = new TestModes();

            GeneralModes.IsChooseCorrect= Data.Preferences.IsGeneralChooseCorrect;
            GeneralModes.IsCombine=Data.Preferences.IsGeneralCombine;
            GeneralModes.IsListen=Data.Preferences.IsGeneralListen;
            GeneralModes.IsWriteCorrect=Data.Preferences.IsGeneralWriteCorrect;
            GeneralModes.IsYesNo=Data.Preferences.IsGeneralYesNo;
            GeneralModes.IsRecognize = Data.Preferences.IsGeneralRecognize;


            // A separate TestModes object, so changing a vocabulary mode never affects the general
            // set.
            VocabularyModes = new TestModes();

            VocabularyModes.IsChooseCorrect = Data.Preferences.IsVocabularyChooseCorrect;
            VocabularyModes.IsCombine = Data.Preferences.IsVocabularyCombine;
            VocabularyModes.IsListen = Data.Preferences.IsVocabularyListen;
            VocabularyModes.IsWriteCorrect = Data.Preferences.IsVocabularyWriteCorrect;
            VocabularyModes.IsYesNo = Data.Preferences.IsVocabularyYesNo;
            VocabularyModes.IsRecognize = Data.Preferences.IsVocabularyRecognize;

            PuzzleDiagonal=Preferences.PuzzleDiagonal;
            PuzzleHeight=Preferences.PuzzleHeight;
            PuzzleReverse=Preferences.PuzzleReverse;
            PuzzleWidth=Preferences.PuzzleWidth;
            // BackFront is loaded before FrontBack. If both are stored true, FrontBack's setter
            // clears BackFront and only FrontBack ends true.
            WordPuzzleBackFront=Preferences.WordPuzzleBackFront;
            WordPuzzleFrontBack = Preferences.WordPuzzleFrontBack;

            IsBold = Data.Preferences.IsBold;
            IsItalic = Data.Preferences.IsItalic;
            IsUnderline=Preferences.IsUnderline;
            IsStrikethrough=Preferences.IsStrikethrough;
            IsBullets=Preferences.IsBullets;
            IsNumbering=Preferences.IsNumbering;
            IsGrowFont=Preferences.IsGrowFont;
            IsShrinkFont=Preferences.IsShrinkFont;
            IsDecreaseIndent=Preferences.IsDecreaseIndent;
            IsIncreaseIndent=Preferences.IsIncreaseIndent;
            IsAlignCenter=Preferences.IsAlignCenter;
            IsAlignJustify=Preferences.IsAlignJustify;
            IsAlignLeft=Preferences.IsAlignLeft;
            IsAlignRight = Preferences.IsAlignRight;
            IsFontFace = Preferences.IsFontFace;
            IsFontSize = Preferences.IsFontSize;

            IsAutoTitle = Preferences.IsAutoTitle;
            IsFrontTitle = Preferences.IsFrontTitle;
            IsBackTitle = Preferences.IsBackTitle;
            // Assigns IsNumbering from the same preference as above, so its value does not change.
            IsNumbering = Preferences.IsNumbering;
            IsTitleCategory = Preferences.IsCategoryTitle;

            // Only 12, 16 and 20 map to a size flag, and any other stored size leaves all three
            // false. For example, 16 sets IsMediumFont, whose setter clears the small and big
            // fields.
            switch (Preferences.fontSize)
            {
                case 12:
                    IsSmallFont = true;
                    break;
                case 16:
                    IsMediumFont = true;
                    break;
                case 20:
                    IsBigFont = true;
                    break;
            }

            IsTimeAttack = Preferences.isTimer;
            TimeAttackTimer = Preferences.TimeToAnswer;
            IsMenuMinimized = Preferences.isMenuMinimized;

          
            // The statistics flags and both limits are copied straight across. LimitSizeValue
            // notifies only if the stored size differs from the field's default of 0.
            IsStatisticsEnabled = Preferences.IsStatisticsEnabled;
            IsLimitedStatisticsEnabled = Preferences.IsLimitedStatisticsEnabled;
            IsStatisticLimitDays = Preferences.IsStatisticsLimitDays;
            IsStatisticLimitSize = Preferences.IsStatisticsLimitSize;
            LimitDaysValue = Preferences.StatisticsDaysLimitation;
            LimitSizeValue= Preferences.StatisticsSizeLimitation;

            IsShowAnswer = Data.Preferences.IsShowAnswer;
            IsShowInstructions = Preferences.isShowInstructions;
            DirectionBackFront = Preferences.DirectionBackFront;
            // DirectionFrontBack is loaded last of the pair. Both setters re-query OnCanOk, so OK
            // reflects the final pair.
            DirectionFrontBack = Preferences.DirectionFrontBack;
            IsWriteIgnoreCase = Preferences.IsWriteIgnoreCase;
            IsWriteIgnoreSpecialChars = Preferences.IsWriteIgnoreSpecialChars;
            IsWriteIgnoreWhitespaces = Preferences.IsWriteIgnoreWhitespaces;
            IsShowAudioButton = Preferences.IsShowButtonAudio;

            // Each of these setters can clear the others when it is set true, so the last true
            // flag wins. With Statistic and Random both stored true, Random's setter clears the
            // statistic field, Order being false changes nothing, and only Random stays true.
            // IsLimitedOnStatistic is loaded last, so when it and Random are both true it clears
            // Random.
            IsSortByStatistic = Preferences.IsSortByStatistic;
            IsSortByRandom = Preferences.IsSortByRandom;
            IsSortByOrder = Preferences.IsSortByOrder;

            IsLimitedOnStatistic = Preferences.IsLimitedOnStatistic;
            
        }
        /// <summary>
        /// OnCanOk will be called before OnOk() 
        /// </summary>
        /// <param name="commandParameter"></param>
        /// <returns>true if OnOk() should be called</returns>
        public override bool OnCanOk(object commandParameter)
        {          
            // check if at least one direction is selected
            if (!DirectionBackFront && !DirectionFrontBack)
            {
                return false;
            }

            // Same rule for the speak sides: OK needs SpeakFront or SpeakBack. This check does not
            // look at IsAudioEnabled or the TTS flag, so it applies even with audio off.
            if (!SpeakBack && !SpeakFront)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Created in the constructor around OnResetStatistic. The protected setter lets only this
        /// class or a subclass swap the command.
        /// </summary>
        public ICommand ResetStatisticsCmd { get; protected set; }

        public event EventHandler ResetStatisticsEvent;

        /// <summary>
        /// With no subscriber nothing happens. Otherwise each handler receives this view model as
        /// the sender and empty args, so it must read anything it needs from the sender.
        /// </summary>
        public void OnResetStatistic(object commandParameter)
        {
            if (ResetStatisticsEvent!=null)
            {
                ResetStatisticsEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Created in the constructor around OnSelectWorkDir, which only raises SelectWorkDirEvent.
        /// </summary>
        public ICommand SelectWorkDir { get; protected set; }
        public event EventHandler SelectWorkDirEvent;

        /// <summary>
        /// Works like OnResetStatistic. A subscriber that picks a folder must write it back through
        /// WorkDir for the view to update.
        /// </summary>
        public void OnSelectWorkDir(object commandParameter)
        {
            if (SelectWorkDirEvent != null)
            {
                SelectWorkDirEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The color properties each hold one item of the Brushes list, found by name in the
        /// constructor. As auto-properties they raise no change notification when reassigned.
        /// </summary>
        public SolidColorBrushComboBoxItem CardFrontBackgroundColor { get; set; }
        public SolidColorBrushComboBoxItem CardBackBackgroundColor { get; set; }
        public SolidColorBrushComboBoxItem CardTextColor { get; set; }
        public SolidColorBrushComboBoxItem CardBorderColor { get; set; }

        public SolidColorBrushComboBoxItem CardPictureBackgroundColor { get; set; }

        List<SolidColorBrushComboBoxItem> brushes;
        /// <summary>
        /// Built once, on the first read, by reflection over the public static properties of
        /// System.Windows.Media.Brushes. Each value is cast to SolidColorBrush and paired with its
        /// property name. Later reads return the same list object, so selected items stay
        /// reference-equal to its entries.
        /// </summary>
        public List<SolidColorBrushComboBoxItem> Brushes
        { 
            get 
            {
                if (brushes == null)
                {
                    brushes = new List<SolidColorBrushComboBoxItem>();
                    // Because typeof requires a type, Brushes here resolves to the WPF class, not
                    // to this property.
                    foreach (PropertyInfo prop in typeof(Brushes).GetProperties())
                    {
                        SolidColorBrushComboBoxItem item = new SolidColorBrushComboBoxItem();
                        item.Brush = (SolidColorBrush)prop.GetValue(null, null);
                        item.Name = prop.Name;
                        brushes.Add(item);
                    }
                }
                return brushes;
            }
        }

        /// <summary>
        /// Returns the system font family collection on every read. Nothing is cached or filtered
        /// here.
        /// </summary>
        public ICollection<FontFamily> FontFaces { get { return Fonts.SystemFontFamilies; } }

        FontFamily selectedFontFace;
        public FontFamily SelectedFontFace
        {
            get
            {
                return selectedFontFace;
            }
            set
            {
                selectedFontFace = value;
                OnPropertyChanged("SelectedFontFace");
            }
        }

        bool isSmallFont;
        /// <summary>
        /// The three size flags stand for font sizes 12, 16 and 20, matching the constructor's
        /// switch on Preferences.fontSize.
        /// </summary>
        public bool IsSmallFont
        {
            get
            {
                return isSmallFont;
            }
            set
            {
                isSmallFont = value;
                // Only the size chosen clears the others; the radio group's clearing of the old one
                // leaves them as they are.
                if (value)
                    isMediumFont = isBigFont = false;
                OnPropertyChanged("IsSmallFont");
            }
        }

        bool isMediumFont;
        public bool IsMediumFont
        {
            get
            {
                return isMediumFont;
            }
            set
            {
                isMediumFont = value;
                // Same rule as IsSmallFont: only the flag set true clears its two siblings,
                // through their fields, so those raise no notification of their own.
                if (value)
                    isSmallFont = isBigFont = false;
                OnPropertyChanged("IsMediumFont");
            }
        }

        bool isBigFont;
        public bool IsBigFont
        {
            get
            {
                return isBigFont;
            }
            set
            {
                isBigFont = value;
                // Clears the medium and small fields when turned on. Turning it off leaves all
                // three false until another size is chosen.
                if (value)
                    isMediumFont = isSmallFont = false;
                OnPropertyChanged("IsBigFont");
            }
        }

        bool isMenuMinimized;
        /// <summary>
        /// Loaded from Preferences.isMenuMinimized. The setter only stores and notifies.
        /// </summary>
        public bool IsMenuMinimized
        {
            get
            {
                return isMenuMinimized;
            }
            set
            {
                isMenuMinimized = value;
                OnPropertyChanged("IsMenuMinimized");
            }
        }
    }
}
