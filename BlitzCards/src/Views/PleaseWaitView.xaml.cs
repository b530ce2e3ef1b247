/*
 * A waiting indicator whose two bindable properties forward their changes to the named ProgressBar
 * from the XAML. Percentage sets the bar's fill, and IsInvalidate switches the bar between
 * indeterminate and determinate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BlitzCards.Views
{
    /// <summary>
    /// Interaction logic for PleaseWaitView.xaml
    /// </summary>
    public partial class PleaseWaitView : UserControl
    {
        /// <summary>
        /// Callbacks run only when the value changes, so the default 0 is never pushed to the bar.
        /// A value outside the bar's Minimum–Maximum range is clamped by ProgressBar's own
        /// coercion.
        /// </summary>
        public static DependencyProperty PercentageProperty = DependencyProperty.Register("Percentage", typeof(int), typeof(PleaseWaitView), new PropertyMetadata(0, new PropertyChangedCallback(PercentageChanged)));

        public int Percentage
        {
            get { return (int)GetValue(PercentageProperty); }
            set { SetValue(PercentageProperty, value); }
        }

        /// <summary>
        /// The default true does not reach the bar until the value actually changes. Until then the
        /// bar keeps its XAML IsIndeterminate setting.
        /// </summary>
        public static DependencyProperty IsInvalidateProperty = DependencyProperty.Register("IsInvalidate", typeof(Boolean), typeof(PleaseWaitView), new PropertyMetadata(true, new PropertyChangedCallback(IsInvalidateChanged)));

        public Boolean IsInvalidate
        {
            get { return (Boolean)GetValue(IsInvalidateProperty); }
            set { SetValue(IsInvalidateProperty, value); }
        }

        public static void IsInvalidateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PleaseWaitView view = d as PleaseWaitView;
            if (view != null)
            {
                view.ProgressBar.IsIndeterminate = (Boolean)(e.NewValue);
            }
        }

        public static void PercentageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PleaseWaitView view = d as PleaseWaitView;
            if (view != null)
            {
                // Unboxing is safe because the property is registered as int.
                view.ProgressBar.Value = (Int32)e.NewValue;
            }
        }

        public PleaseWaitView()
        {
            // Creates the ProgressBar field that both callbacks write to.
            InitializeComponent();
        }
    }
}
