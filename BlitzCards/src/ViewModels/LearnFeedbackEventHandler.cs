/*
 * Delegate signature that passes the sender and an int feedback value and returns nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using BlitzCards.Data;

namespace BlitzCards.ViewModels
{
    public delegate void LearnFeedbackEventHandler(object sender, int feedback);
}
