/*
 * Runs one quiz round over a card category: the cards are shuffled once, then each card is shown
 * in one of five test components, answered, scored and stored as a statistics row. Control passes
 * through a chain of callbacks. A component's TestResult event, or the optional per-question
 * timer, reaches test_TestResult, whose result storyboard ends in resultStoryboard_Completed. That
 * plays OpacityOn, whose completion calls Initialize for the next card and plays OpacityOff, which
 * turns input back on and restarts the timer. The fields carry the card index, counts, active
 * storyboards and timer across these callbacks, and after the last card a summary is shown and the
 * cancel teardown runs, raising CancelTest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using BlitzCards.Data;
using BlitzCards.EventHandling;
using BlitzCards.Manager;
using BlitzCards.Views;
using BlitzCards.Controllers;
using BlitzCards.ViewModels;
using BlitzCards.Views.Components.TestMode;
using BlitzFramework.Presentation;
using BlitzFramework.Converter;
using System.Windows.Threading;
using BlitzStats;

namespace BlitzCards.Controllers
{
    public class TestController : UserControlControllerBase<TestView,TestViewModel>
    {
        /// <summary>
        /// Captured from the view so the timer callback, which runs off the UI thread, can post the
        /// timeout back onto it.
        /// </summary>
        private Dispatcher dispatcher;
        private CardCategory category;
        /// <summary>
        /// Starts at -1 so the first Initialize call moves it to 0, the first card of
        /// randomizedCardList.
        /// </summary>
        private int cardIndex = -1;
        private TestManager manager;
        /// <summary>
        /// Shuffled once per round by TestManager; cardIndex walks through it and GetNextTest reads
        /// the current card from it.
        /// </summary>
        private List<Card> randomizedCardList;
        /// <summary>
        /// Kept so resultStoryboard_Completed can tell which overlay was shown and so cancelling
        /// can stop it while it plays.
        /// </summary>
        private System.Windows.Media.Animation.Storyboard resultStoryboard;
        private System.Windows.Media.Animation.Storyboard opacityStoryboard;
        private System.Timers.Timer timer;
        /// <summary>
        /// Seconds elapsed for the current question; reset by StartTimer.
        /// </summary>
        private int timerTicks;
        /// <summary>
        /// Card the current component tests, set by GetNextTest; a timeout reports it as a wrong
        /// answer.
        /// </summary>
        private Card actualCard;
        private int countcorrectAnswers;
        private int countwrongAnswers;
        /// <summary>
        /// Set by the first result for the current question and cleared by Initialize when the next
        /// component is hooked up.
        /// </summary>
        private bool isAnswered;
        /// <summary>
        /// Statistics context that each result is inserted into and submitted to at once.
        /// </summary>
        private BlitzStats.Statistics entities = SystemContainer.StatisticsEntities;
        /// <summary>
        /// A value other than -1 fixes the test mode index (0 to 4) that GetNextTest uses for every
        /// card.
        /// </summary>
        private int training = -1; 

        /// <summary>
        /// Order matters: InitTestEngine fills the card list and TestMax that Initialize needs, and
        /// StartTimer enables input on the component Initialize has just created.
        /// </summary>
        public TestController(CardCategory category, int training)
        {
            this.training = training;
            this.category = category;
            InitTestEngine();
            Initialize();
            StartTimer();
        }

        /// <summary>
        /// Leaves training at -1, so the test mode is picked per card from the preferences.
        /// </summary>
        public TestController(CardCategory category)
        {
            this.category = category;
            InitTestEngine();
            Initialize();
            StartTimer();
        }

        private void InitTestEngine()
        {
            manager = (new TestManager(category.Cards));

            randomizedCardList = manager.GetRandomCardList();
            // TestMax is the number of questions in the round; Initialize compares TestNr with it.
            ViewModel.TestMax = randomizedCardList.Count;

            dispatcher = View.Dispatcher;
        }

        /// <summary>
        /// Advances to the next card and swaps in a new test component, or ends the round once
        /// TestNr has reached TestMax. Example with TestMax 3: once TestNr is 3, the next call
        /// shows the summary and raises TestNr to 4, which makes opacityOnStoryboard_Completed skip
        /// the fade back in.
        /// </summary>
        private void Initialize()
        {

            if (ViewModel.TestNr < ViewModel.TestMax)
            {
                cardIndex++;
                ViewModel.TestNr += 1;
            }
            else
            {
                string resultCounts = Helpers.LocalizeName("Result_TestCounts");
                string resultWrongAnswers = Helpers.LocalizeName("Result_WrongAnswers");
                string resultCorrectAnswers = Helpers.LocalizeName("Result_CorrectAnswers");
                // Both shares are computed against TestMax, the number of cards in the round.
                double percentCorrect = BlitzFramework.Helpers.MathHelper.PercentualPart(ViewModel.TestMax, countcorrectAnswers);
                double percentWrong = BlitzFramework.Helpers.MathHelper.PercentualPart(ViewModel.TestMax, countwrongAnswers);

                if (Preferences.IsAudioNotificationEnabled)
                {
                    SystemContainer.Audio.Play(SystemContainer.ProgramPath + @"/AudioNotifications/test_finished.mp3");
                }

                // TestNr has reached TestMax here, so the first number shown is the count of cards
                // asked.
                MessageBox.Show(string.Format("{0} {1}\n{2} {3} ({4}%)\n{5} {6} ({7}%)", resultCounts, ViewModel.TestNr, resultCorrectAnswers, countcorrectAnswers, percentCorrect, resultWrongAnswers, countwrongAnswers, percentWrong), "Result", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                // Pushes TestNr past TestMax; opacityOnStoryboard_Completed checks TestNr <=
                // TestMax to know the round has ended.
                ViewModel.TestNr += 1;
                // Reuses the cancel teardown, so finishing a round also stops the timer and
                // storyboards and raises CancelTest.
                vm_CancelTestEvent(this, EventArgs.Empty);
                return;
            }


            // The old component is disposed before it is replaced.
            if (ViewModel.TestComponentView != null)
            {
                (ViewModel.TestComponentView as ITest).Dispose();
            }

            var test = GetNextTest();
            // Reset before the handler is attached, so the first result from the new component is
            // accepted.
            isAnswered = false;
            test.TestResult += new TestResultEventHandler(test_TestResult);
            ViewModel.TestComponentView = test as UserControl;

            if (ViewModel.TestComponentView != null)
            {
                // The new component stays inert until the fade back in finishes;
                // opacityOffStoryboard_Completed, or StartTimer on the first card, turns input
                // back on.
                ViewModel.TestComponentView.IsHitTestVisible = false;
            }
        }

        /// <summary>
        /// Enables input on the current component and, when the timer preference is on, starts a
        /// fresh one-second timer for this question.
        /// </summary>
        private void StartTimer()
        {
            if (ViewModel.TestComponentView != null)
            {
                ViewModel.TestComponentView.IsHitTestVisible = true;
            }

            if (timer != null)
            {
                // Unhooks the previous question's timer so a leftover tick cannot count against
                // the new question.
                timer.Elapsed -= new System.Timers.ElapsedEventHandler(timer_Tick);
            }

            if (Preferences.isTimer)
            {

                ViewModel.TimeAttackVisibility = Visibility.Visible;
                ViewModel.RemainingTime = Preferences.TimeToAnswer;
                timerTicks = 0;
                timer = new System.Timers.Timer();
                // One tick per second, so RemainingTime counts down in seconds from TimeToAnswer.
                timer.Interval = 1000;
                timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Tick);
                timer.Start();
            }
            else
            {
                ViewModel.TimeAttackVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs on a System.Timers thread. With TimeToAnswer 20, the twentieth tick sets
        /// RemainingTime to 0, stops the timer and posts a wrong answer for actualCard to the UI
        /// dispatcher.
        /// </summary>
        private void timer_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            timerTicks++;
            ViewModel.RemainingTime = Preferences.TimeToAnswer - timerTicks;

            if (ViewModel.RemainingTime <= 0)
            {
                timer.Stop();
                dispatcher.BeginInvoke(new Action(() =>
                {
                    // Blocks clicks that arrive after time is up.
                    ViewModel.TestComponentView.IsHitTestVisible = false;
                    // The component is the sender, so that it is unhooked and a late answer counts no more.
                    test_TestResult(ViewModel.TestComponentView, false, actualCard);

                }));
            }
        }

        /// <summary>
        /// Scores one answer: writes a statistics row (+2 with LearnMode true when correct, -2 with
        /// LearnMode false when wrong), updates the counts, plays the matching sound and result
        /// storyboard, and unhooks the sender. The storyboard's completion carries on toward the
        /// next card.
        /// </summary>
        private void test_TestResult(object sender, bool isCorrect, Card testedCard)
        {
            // An answer and the timeout queued at the same moment count once: the first of them.
            if (isAnswered)
                return;
            isAnswered = true;

            if (Preferences.isTimer)
            {
                // Stops the countdown so it cannot fire a timeout after the answer.
                timer.Stop();
            }
            resultStoryboard = null;

            if (isCorrect)
            {
                StatisticsData item = new StatisticsData();
                item.CardID = testedCard.ID;
                item.DatabaseID = SystemContainer.DataManager.ID;
                item.CategoryID = this.category.ID;
                item.TimeStamp = System.DateTime.Now;
                item.UserID = System.Guid.Empty.ToString();
                item.Value = +2;
                item.LearnMode = true;
                entities.StatisticsData.InsertOnSubmit(item);
                entities.SubmitChanges();



                countcorrectAnswers++;

                resultStoryboard = View.CorrectStoryboard;

                if (Preferences.IsAudioNotificationEnabled)
                {
                    SystemContainer.Audio.Play(SystemContainer.ProgramPath + @"\AudioNotifications\result_correct.mp3");
                }

            }
            else
            {
                // With IsShowAnswer on, the component reveals the right answer before the result
                // animation plays.
                if (Preferences.IsShowAnswer)
                {
                    (ViewModel.TestComponentView as ITest).ShowCorrect();
                }

                StatisticsData item = new StatisticsData();
                item.CardID = testedCard.ID;
                item.DatabaseID = SystemContainer.DataManager.ID;
                item.CategoryID = this.category.ID;
                item.TimeStamp = System.DateTime.Now;
                item.UserID = System.Guid.Empty.ToString();
                item.Value = -2;
                item.LearnMode = false;
                entities.StatisticsData.InsertOnSubmit(item);
                entities.SubmitChanges();



                countwrongAnswers++;

                resultStoryboard = View.WrongStoryboard;


                if (Preferences.IsAudioNotificationEnabled)
                {
                    SystemContainer.Audio.Play(SystemContainer.ProgramPath + @"\AudioNotifications\result_incorrect.mp3");
                }
            }

            // Without effects the overlay is made visible directly here and hidden again in
            // resultStoryboard_Completed.
            if (!Preferences.IsFX)
            {
                if (resultStoryboard == View.CorrectStoryboard)
                {
                    View.correct.Opacity = 1;
                }
                else
                {
                    View.wrong.Opacity = 1;
                }
            }

            // resultStoryboard_Completed runs when this storyboard completes and moves on toward
            // the next card.
            Helpers.HandleStoryboard(resultStoryboard, new Action<object, EventArgs>(resultStoryboard_Completed), true, 2000);

            // Unhooked last, so later events from this component no longer reach the controller;
            // the timeout passes the component as sender so it is unhooked the same way.
            ITest test = sender as ITest;
            if (test != null)
            {
                test.TestResult -= test_TestResult;
            }
        }

        /// <summary>
        /// Hides the overlay shown without effects, then plays OpacityOn, whose completion loads
        /// the next card.
        /// </summary>
        private void resultStoryboard_Completed(object sender, EventArgs e)
        {
            if (!Preferences.IsFX)
            {
                // Comparing with View.CorrectStoryboard tells which overlay was shown for this
                // result.
                if (resultStoryboard == View.CorrectStoryboard)
                {
                    View.correct.Opacity = 0;
                }
                else
                {
                    View.wrong.Opacity = 0;
                }
            }
            opacityStoryboard = View.OpacityOn;
            Helpers.HandleStoryboard(opacityStoryboard, new Action<object, EventArgs>(opacityOnStoryboard_Completed), true, 0);
        }

        /// <summary>
        /// Loads the next card; when the round has just ended, TestNr exceeds TestMax, OpacityOff
        /// is not played and input stays off.
        /// </summary>
        private void opacityOnStoryboard_Completed(object sender, EventArgs e)
        {
            Initialize();

            if (ViewModel.TestNr <= ViewModel.TestMax)
            {
                opacityStoryboard = View.OpacityOff;
                Helpers.HandleStoryboard(opacityStoryboard, new Action<object, EventArgs>(opacityOffStoryboard_Completed), true, 0);
            }
        }

        /// <summary>
        /// End of the chain: the new component takes input again and the timer restarts for it.
        /// </summary>
        private void opacityOffStoryboard_Completed(object sender, EventArgs e)
        {
            ViewModel.TestComponentView.IsHitTestVisible = true;
            StartTimer();
        }

        public event EventHandler CancelTest;
        public event EventHandler FinishedTest;



        public override TestView CreateView()
        {
            return new TestView();
        }

        public override TestViewModel CreateViewModel()
        {
            TestViewModel vm = new TestViewModel();
            // The view model's cancel request runs the same teardown used at the end of a round.
            vm.CancelTestEvent += new System.EventHandler(vm_CancelTestEvent);

            return vm;
        }

        /// <summary>
        /// Turns the per-style preferences into mode indices to avoid, matching the switch in
        /// GetNextTest: 0 ChooseCorrect, 1 WriteCorrect, 2 Combine, 3 YesNo, 4 Recognize. For any
        /// other CardStyle the list stays empty.
        /// </summary>
        private List<int> GetDisabledTestModes()
        {
            var disabledTestModes = new List<int>();
            switch (category.CardStyle)
            {
                case CardStyle.General:
                    if (!Preferences.IsGeneralChooseCorrect)
                    {
                        disabledTestModes.Add(0);
                    }
                    if (!Preferences.IsGeneralWriteCorrect)
                    {
                        disabledTestModes.Add(1);
                    }
                    if (!Preferences.IsGeneralCombine)
                    {
                        disabledTestModes.Add(2);
                    }
                    if (!Preferences.IsGeneralYesNo)
                    {
                        disabledTestModes.Add(3);
                    }
                    if (!Preferences.IsGeneralRecognize)
                    {
                        disabledTestModes.Add(4);
                    }
                    break;
                case CardStyle.Vocabulary:
                    if (!Preferences.IsVocabularyChooseCorrect)
                    {
                        disabledTestModes.Add(0);
                    }
                    if (!Preferences.IsVocabularyWriteCorrect)
                    {
                        disabledTestModes.Add(1);
                    }
                    if (!Preferences.IsVocabularyCombine)
                    {
                        disabledTestModes.Add(2);
                    }
                    if (!Preferences.IsVocabularyYesNo)
                    {
                        disabledTestModes.Add(3);
                    }
                    if (!Preferences.IsVocabularyRecognize)
                    {
                        disabledTestModes.Add(4);
                    }
                    break;
            }
            return disabledTestModes;
        }


        /// <summary>
        /// Tears down the round: disposes the component, halts the storyboards and the timer, drops
        /// the timer and raises CancelTest for the owner.
        /// </summary>
        private void vm_CancelTestEvent(object sender, EventArgs e)
        {

            if (ViewModel.TestComponentView != null)
            {
                (ViewModel.TestComponentView as ITest).Dispose();
            }

            if (opacityStoryboard != null)
            {
                opacityStoryboard.Pause();
            }

            if (resultStoryboard != null)
            {
                resultStoryboard.Stop();
            }

            if (timer != null)
            {
                timer.Stop();
            }
            // Cleared so the next StartTimer has no old handler to unhook.
            timer = null;

            if (CancelTest != null)
            {
                CancelTest(this, EventArgs.Empty);
            }
        }

        public TestView GetTestWorkspace()
        {
            return View;
        }

        /// <summary>
        /// Picks a test mode for the current card and builds its component. A fixed training mode
        /// wins; otherwise manual mode draws from 0 to 4 until it hits a mode the preferences
        /// allow, and auto mode draws while excluding modes the card's content cannot support.
        /// </summary>
        public ITest GetNextTest()
        {
            // A new Random on each call; r.Next(0, 5) yields 0 to 4.
            Random r = new Random();

            int testMode = 0;

            if (this.training != -1)
            {
                testMode = this.training;
            }
            else if (!Preferences.IsAutoMode)
            {
                List<int> disabledTestModes;
                do
                {
                    disabledTestModes = GetDisabledTestModes();
                    testMode = r.Next(0, 5);
                } while (disabledTestModes.Contains(testMode));
            }
            else
            {
                List<int> disabledTestModes = new List<int>();
                XamlTextConverter converter = new XamlTextConverter();
                // A back side whose text spans more than one line rules out WriteCorrect (mode 1).
                if (converter.Convert(randomizedCardList[cardIndex].Back, typeof(string), null, null).ToString().Contains(Environment.NewLine))
                {
                    disabledTestModes.Add(1);
                }
                // A card without a picture is not used for Recognize (mode 4).
                if (randomizedCardList[cardIndex].Picture == null)
                {
                    disabledTestModes.Add(4);
                }
                do
                {
                    testMode = r.Next(0, 5);
                } while (disabledTestModes.Contains(testMode));

            }

            switch (testMode)
            {
                case 0:
                    ViewModel.Instructions = Helpers.LocalizeName("Test_Instructions_ChooseCorrect");
                    // GetCardList is given the count and the current card; the first card of its
                    // result becomes actualCard, the card a timeout reports.
                    List<Card> resultCardsCorrect = manager.GetCardList(3, randomizedCardList[cardIndex]);
                    actualCard = resultCardsCorrect[0];
                    return new ChooseCorrect(resultCardsCorrect[0], resultCardsCorrect[1], resultCardsCorrect[2]);

                case 1:
                    ViewModel.Instructions = Helpers.LocalizeName("Test_Instructions_WriteCorrect");
                    Card resultCardWriteCorrect = randomizedCardList[cardIndex];
                    actualCard = resultCardWriteCorrect;
                    return new WriteCorrect(resultCardWriteCorrect);
                case 2:
                    ViewModel.Instructions = Helpers.LocalizeName("Test_Instructions_Combine");
                    List<Card> resultCardsCombine = manager.GetCardList(3, randomizedCardList[cardIndex]);
                    actualCard = resultCardsCombine[0];
                    return new Combine(resultCardsCombine[0], resultCardsCombine[1], resultCardsCombine[2],View.ViewBox);
                case 3:
                    ViewModel.Instructions = Helpers.LocalizeName("Test_Instructions_YesNo");
                    List<Card> resultCardsYesNo = manager.GetCardList(2, randomizedCardList[cardIndex]);
                    actualCard = resultCardsYesNo[0];
                    return new YesNo(resultCardsYesNo[0], resultCardsYesNo[1]);

                case 4:
                    ViewModel.Instructions = Helpers.LocalizeName("Test_Instructions_Recognize");
                    List<Card> resultCardsRecognize = manager.GetCardList(3, randomizedCardList[cardIndex]);
                    actualCard = resultCardsRecognize[0];
                    return new Recognize(resultCardsRecognize[0], resultCardsRecognize[1], resultCardsRecognize[2]);
            }

            // Reached only for a mode outside 0 to 4, which can come only from a training value.
            return null;
        }


    }
}
