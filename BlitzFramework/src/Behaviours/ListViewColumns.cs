/*
 * Stretches the GridView columns of a ListView to fill its width through an attached bool
 * property. Coercing the value wires or unwires Loaded and SizeChanged handlers, and each runs one
 * width pass. The first pass picks the columns to stretch and caches them in the ListView's Tag,
 * and later passes reuse that list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BlitzFramework.Behaviours
{
    public class ListViewColumns : DependencyObject
    {
        /// <summary>
        /// Defaults to true. The coerce callback does all the event wiring, since no change
        /// callback is given.
        /// </summary>
        public static readonly DependencyProperty StretchProperty =
            DependencyProperty.RegisterAttached("Stretch", typeof(bool), typeof(ListViewColumns),
            new UIPropertyMetadata(true, null, OnCoerceStretch));

        private ListView _parentListView;

        public static bool GetStretch(DependencyObject obj)
        {
            return (bool)obj.GetValue(StretchProperty);
        }

        public static void SetStretch(DependencyObject obj, bool value)
        {
            obj.SetValue(StretchProperty, value);
        }

        public static object OnCoerceStretch(DependencyObject source, object value)
        {
            var lv = source as ListView;
            if (lv == null)
                throw new ArgumentException("This property may only be used on ListViews");

            // Stretching is switched on by true and off by false.
            lv.Loaded -= lv_Loaded;
            lv.SizeChanged -= lv_SizeChanged;
            if ((bool)value)
            {
                lv.Loaded += lv_Loaded;
                lv.SizeChanged += lv_SizeChanged;
            }
            return value;
        }

        private static void lv_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var lv = sender as ListView;
            // Until Loaded fires, widths are not measured yet, and the Loaded handler does the
            // first pass.
            if (lv.IsLoaded)
                SetColumnWidths(lv);
        }

        private static void lv_Loaded(object sender, RoutedEventArgs e)
        {
            var lv = sender as ListView;
            SetColumnWidths(lv);
        }

        private static void SetColumnWidths(ListView listView)
        {
            // A Tag holding anything other than a cached list yields null, so the list is rebuilt
            // and Tag is overwritten.
            var stretchedColumns = listView.Tag as List<GridViewColumn>;
            var fixedColumnsWidth = 0.0;

            var gv = listView.View as GridView;
            if (gv == null)
                return;

            if (stretchedColumns == null)
            {
                stretchedColumns = new List<GridViewColumn>();
                foreach (var col in gv.Columns)
                {
                    // The negated test also catches NaN (Auto width), which fails every
                    // comparison. For columns Auto, 100 and Auto, two are stretched and 100 counts
                    // as fixed.
                    if (!(col.Width >= 0))
                        stretchedColumns.Add(col);
                    else
                        fixedColumnsWidth += col.ActualWidth;
                }
            }
            else
            {
                foreach (var col in gv.Columns)
                {
                    // After the first pass, stretched columns have numeric widths, so the cached
                    // list must decide instead.
                    if (!stretchedColumns.Contains(col))
                        fixedColumnsWidth += col.ActualWidth;
                }
            }

            foreach (var col in stretchedColumns)
            {
                // With width 500, fixed 100 and two stretched columns, each gets 200 - 10 = 190. A
                // negative share leaves widths unchanged.
                var width = (listView.ActualWidth - fixedColumnsWidth) / stretchedColumns.Count;
                if (width >= 0)
                    col.Width = width - 10;
            }
            listView.Tag = stretchedColumns;
        }
    }
}
