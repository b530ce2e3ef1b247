/*
 * Carries the target element whose Canvas bounds held the mouse when a MoveThumb drag ended.
 */
using System;
using System.Windows;

namespace BlitzFramework.FrameworkElements.Thumbs {
    public class MoveThumbHitEventArgs : EventArgs {
        public FrameworkElement HitDestination { get; protected set; }

        public MoveThumbHitEventArgs(FrameworkElement hitDestination) : base() {
            HitDestination = hitDestination;
        }
    }
}
