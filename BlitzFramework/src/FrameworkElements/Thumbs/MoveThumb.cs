/*
 * While dragged, this Thumb moves the Grid held in its DataContext across a Canvas by each drag
 * step. When the drag ends, it compares the mouse position on the parent Canvas with every
 * registered target's Canvas bounds. It raises HitDetected once for each target containing that
 * position. Call addParent and addHits before a drag finishes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BlitzFramework.FrameworkElements.Thumbs {
    public class MoveThumb : Thumb {
        public event EventHandler<MoveThumbHitEventArgs> HitDetected;
        SortedList<string, FrameworkElement> hitlist = new SortedList<string, FrameworkElement>();
        Canvas parent;

        public MoveThumb() {
            DragDelta += new DragDeltaEventHandler(MoveThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(MoveThumb_DragCompleted);
        }

        public void addParent(Canvas c) {
            parent = c;
        }

        public void addHits(string key, FrameworkElement target) {
            // SortedList throws on a duplicate key, and it keeps targets in key order, so hit
            // events fire in that order.
            hitlist.Add(key, target);
        }

        void MoveThumb_DragCompleted(object sender, DragCompletedEventArgs e) {
            for(int i = 0; i < hitlist.Count; i++) {
                Point mouse = Mouse.GetPosition(parent);
                double left = Canvas.GetLeft(hitlist.Values[i]);
                double right = Canvas.GetLeft(hitlist.Values[i]) + hitlist.Values[i].ActualWidth;
                double top = Canvas.GetTop(hitlist.Values[i]);
                double bottom = Canvas.GetTop(hitlist.Values[i]) + hitlist.Values[i].ActualHeight;
                // The comparisons are strict, so the edges miss: a target at left 10 and width 50
                // hits only for X between 10 and 60 exclusive. If Left or Top is unset, its NaN
                // fails every comparison.
                if(left < mouse.X && right > mouse.X && top < mouse.Y && bottom > mouse.Y) {
                    if(HitDetected != null) {
                        HitDetected(this, new MoveThumbHitEventArgs(hitlist.Values[i]));
                    }
                }
            }
        }

        void MoveThumb_DragDelta(object sender, DragDeltaEventArgs e) {
            // If the DataContext is not a Grid, dragging moves nothing.
            Grid grid = this.DataContext as Grid;
            if(grid != null) {
                double left = Canvas.GetLeft(grid);
                double top = Canvas.GetTop(grid);
                Canvas.SetLeft(grid, left + e.HorizontalChange);
                Canvas.SetTop(grid, top + e.VerticalChange);
            }
        }
    }
}
