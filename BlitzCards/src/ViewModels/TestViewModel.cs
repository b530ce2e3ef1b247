/*
 * Binds the test screen: the number of the current question and the total, the instructions, the
 * control of the current question type and the time left, with each setter raising a change
 * notice. Its only command, cancel, raises CancelTestEvent and leaves ending the test to its
 * listener.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BlitzFramework.Command;
using BlitzFramework.Presentation;

namespace BlitzCards.ViewModels
{
    public class TestViewModel : ViewModelBase
    {
        /// <summary>
        /// TestNr and TestMax are not checked against each other, so a listener must keep the
        /// number within the total.
        /// </summary>
        private int testNr;
        private int testMax;
        private string instructions;
        private UserControl testComponentView;
        private int remainingTime;
        /// <summary>
        /// Starts Collapsed, so the time display stays hidden unless a listener shows it.
        /// </summary>
        private Visibility timeAttackVisibility = Visibility.Collapsed;

        public TestViewModel()
        {
            CancelTest = new DelegateCommand(OnCancelTest);
        }

        public int TestNr
        {
            get { return testNr; }
            set
            {
                testNr = value;
                OnPropertyChanged("TestNr");
            }
        }

        public int TestMax
        {
            get { return testMax; }
            set
            {
                testMax = value;
                OnPropertyChanged("TestMax");
            }
        }

        public string Instructions
        {
            get { return instructions; }
            set
            {
                instructions = value;
                OnPropertyChanged("Instructions");
            }
        }

        public UserControl TestComponentView
        {
            get { return testComponentView; }
            set
            {
                testComponentView = value;
                OnPropertyChanged("TestComponentView");
            }
        }

        public int RemainingTime
        {
            get { return remainingTime; }
            set
            {
                // Stores whatever a listener writes, with no lower bound or unit enforced here.
                remainingTime = value;
                OnPropertyChanged("RemainingTime");
            }
        }

        public Visibility TimeAttackVisibility
        {
            get { return timeAttackVisibility; }
            set
            {
                timeAttackVisibility = value;
                OnPropertyChanged("TimeAttackVisibility");
            }
        }

        public ICommand CancelTest { get; protected set; }

        public event EventHandler CancelTestEvent;

        public void OnCancelTest(object commandParameter)
        {
            // Without a listener the cancel command has no effect.
            if (CancelTestEvent != null)
            {
                CancelTestEvent(this, EventArgs.Empty);
            }
        }
    }
}
