using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using BlitzFramework.Helpers;

namespace BlitzCards.Data
{
    public static class Helpers
    {
        /// <summary>
        /// The text of the key in the program's resources, in the current language.
        /// </summary>
        public static string LocalizeName(string key)
        {
            return LocalizeHelpers.LocalizeName(key);
        }

        /// <summary>
        /// A copy of the card whose front and back follow the test direction of the preferences:
        /// switched when only back-to-front is chosen.
        /// </summary>
        public static Card SwitchAndCloneDirection(Card card)
        {
            Card clone = (Card)card.Clone();
            if (Preferences.DirectionBackFront && !Preferences.DirectionFrontBack)
            {
                clone.Front = card.Back;
                clone.Back = card.Front;
            }
            return clone;
        }

        /// <summary>
        /// Plays the storyboard; completed is called delay milliseconds after it has ended. With hookCompleted
        /// false the caller has hooked completed to the storyboard itself. Without effects (Preferences.IsFX)
        /// nothing is animated and completed follows after the delay.
        /// </summary>
        public static void HandleStoryboard(Storyboard storyboard, Action<object, EventArgs> completed, bool hookCompleted, int delay)
        {
            EventHandler ended = null;
            ended = (sender, e) =>
            {
                storyboard.Completed -= ended;
                if (delay <= 0)
                {
                    completed(sender, e);
                    return;
                }
                DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(delay) };
                timer.Tick += (s, a) =>
                {
                    timer.Stop();
                    // A view closed during the delay (a cancelled test) goes no further.
                    FrameworkElement target = Storyboard.GetTarget(storyboard) as FrameworkElement;
                    if (target == null || target.IsLoaded)
                    {
                        completed(sender, e);
                    }
                };
                timer.Start();
            };
            if (!Preferences.IsFX)
            {
                ended(storyboard, EventArgs.Empty);
                return;
            }
            if (hookCompleted)
            {
                storyboard.Completed += ended;
            }
            storyboard.Begin();
        }
    }
}
