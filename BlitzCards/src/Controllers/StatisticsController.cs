/*
 * Builds and shows a modal statistics window that charts the stored statistics values of the
 * current database. The view model gets a category list and a card list, each headed by a "*"
 * entry whose ID is the empty GUID and which stands for "all". Changing the selected category or
 * card reruns vm_ChangedCategory. That method narrows the statistics query by category, card and
 * date range, stores the query on the view model and redraws the chart. The chart has a raw line
 * series and a smoothed moving-average series. Both are created once in InitChart and looked up by
 * name on every redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BlitzFramework.Presentation;
using System.Windows;
using BlitzCards.EventHandling;
using BlitzCards.Data.Statistics;
using System.Windows.Forms.DataVisualization.Charting;
using BlitzCards.ViewModels;
using System.Windows.Media;
using BlitzCards.Views;
using BlitzCards.Data;
using System.Windows.Controls;
using System.ComponentModel;
using BlitzStats;

namespace BlitzCards.Controllers
{
    public class StatisticsController : WindowControllerBase<StatisticsView, StatisticsViewModel>
    {
        BackgroundWorker worker = new BackgroundWorker();

        /// <summary>
        /// Order matters here: InitChart must run before the first vm_ChangedCategory call, because
        /// RefreshChart looks up the "Default" and "Interpolated" series by name.
        /// </summary>
        public StatisticsController(Window owner)
            : base(owner)
        {
            InitChart();
            
            
            // This first run fills FilteredStatistic and draws the chart. CardsView is still null
            // at this point, so the refresh step inside is skipped. The container argument is
            // unused by the handler, so null is passed.
            vm_ChangedCategory(this, null);
            ViewModel.CardsView = new System.Windows.Data.ListCollectionView(ViewModel.Cards);
            
            // The filter hides cards outside the selected category. vm_ChangedCategory refreshes
            // the view so the filter is applied again after each selection change.
            ViewModel.CardsView.Filter = FilterEntryItem;
            
            // The chart starts hidden and is shown by ChartHost_Loaded once the host control has
            // loaded. ShowDialog blocks until the window closes.
            ViewModel.ChartVisibility = Visibility.Collapsed;
            View.ShowDialog();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ViewModel.ChartVisibility = Visibility.Visible;
        }
        public override BlitzCards.Views.StatisticsView CreateView()
        {
            return new StatisticsView();
        }

        public override BlitzCards.ViewModels.StatisticsViewModel CreateViewModel()
        {
            StatisticsViewModel vm = new StatisticsViewModel();
            
            List<IdContainer> categories = new List<IdContainer>();
            List<IdContainer> cards = new List<IdContainer>();

            // This single instance heads both lists. Its empty-GUID ID is the sentinel that
            // FilterEntryItem and vm_ChangedCategory compare against.
            IdContainer all = new IdContainer();
            all.ID = System.Guid.Empty.ToString();
            all.Title = "*";
            categories.Add(all);
            cards.Add(all);


            // Both queries are limited to the open database. The ascending query gives the
            // earliest timestamp and the descending query gives the latest.
            var statistics = from data in SystemContainer.StatisticsEntities.StatisticsData
                             where SystemContainer.DataManager.ID == data.DatabaseID
                             orderby data.TimeStamp
                             select data;
            var statisticsDescending = from data in SystemContainer.StatisticsEntities.StatisticsData
                                       where SystemContainer.DataManager.ID == data.DatabaseID
                                       orderby data.TimeStamp descending 
                                       select data;
            

            // First() would throw on an empty sequence, so with no stored data the date bounds are
            // left unset.
            if (statistics.Count() > 0)
            {
                vm.MaximumDate = statisticsDescending.First().TimeStamp;
                vm.MinimumDate = statistics.First().TimeStamp;
                vm.SelectedDateMinimum = vm.MinimumDate;
                vm.SelectedDateMaximum = vm.MaximumDate;
            }

            foreach (CardCategory cat in SystemContainer.DataManager.Categories)
            {
                IdContainer container = new IdContainer();
                container.ID = cat.ID;
                container.Title = cat.Title;

                categories.Add(container);

                foreach (Card card in cat.Cards)
                {
                    IdContainer cardContainer = new IdContainer();
                    cardContainer.ID = card.ID;
                    cardContainer.Title = card.Header;
                    // ParentID links each card to its category so FilterEntryItem can hide cards
                    // from other categories.
                    cardContainer.ParentID = cat.ID;

                    cards.Add(cardContainer);
                }
            }
            
            

            vm.Categories = categories;
            vm.Cards = cards;

            // Both selections start on the "*" entry, so the first chart covers every category and
            // card.
            vm.SelectedCard = vm.Cards.First();
            vm.SelectedCategory = vm.Categories.First();

            // Both events are wired to the same handler, because a card change needs the same
            // recomputation as a category change.
            vm.ChangedCategory += new ChangedCategoryEventHandler(vm_ChangedCategory);
            vm.ChangedCard += new ChangedCardEventHandler(vm_ChangedCategory);

            return vm;
        }

        /// <summary>
        /// Example: with category "*" selected, every card shows. With a specific category
        /// selected, only the "*" entry and cards whose ParentID equals that category's ID pass.
        /// </summary>
        bool FilterEntryItem(object obj)
        {
            //Wenn alle Kategorien ausgewählt sind, ist immer wahr. 
            //Wenn alle Karten ausgewählt sind, ist immer wahr
            //Wenn im Parent die ID stimmt ist es wahr. 
            if (ViewModel.SelectedCategory.ID == System.Guid.Empty.ToString())
            {
                return true;
            }
            if (((IdContainer)obj).ID == System.Guid.Empty.ToString())
            {
                
                return true;
            }
            if (((IdContainer)obj).ParentID == ViewModel.SelectedCategory.ID)
                return true;


            return false;
        }

        /// <summary>
        /// The container argument is ignored; the current selections are read from the view model.
        /// The queries are only composed here and do not run until RefreshChart enumerates them, so
        /// the selected values are read at that point.
        /// </summary>
        void vm_ChangedCategory(object sender, IdContainer container)
        {
            IQueryable<StatisticsData> ret = null;

            // The card list is filtered again here so it matches the newly selected category.
            if (ViewModel.CardsView != null)
                ViewModel.CardsView.Refresh();

            //Wenn Selected Category ist = Alle
            if (ViewModel.SelectedCategory.ID == System.Guid.Empty.ToString())
            {
                if (ViewModel.SelectedCard.ID == System.Guid.Empty.ToString())
                {
                    ret = from data in SystemContainer.StatisticsEntities.StatisticsData
                          where SystemContainer.DataManager.ID == data.DatabaseID
                          orderby data.TimeStamp
                          select data;
                }
                else
                {
                    //wenn die Karte nicht alle ist, dann nach der Karte berechnen
                    ret = from data in SystemContainer.StatisticsEntities.StatisticsData
                          where SystemContainer.DataManager.ID == data.DatabaseID
                          && ViewModel.SelectedCard.ID == data.CardID
                          orderby data.TimeStamp
                          select data;
                }
            }

            //Wenn Selected Category nicht alle ist, dann Karte muss alle umschließen, da man nicht mehrere Kategorien aussuchen kann. 
            else
            {
                if (ViewModel.SelectedCard.ID == System.Guid.Empty.ToString())
                {
                    ret = from data in SystemContainer.StatisticsEntities.StatisticsData
                          where SystemContainer.DataManager.ID == data.DatabaseID
                          && ViewModel.SelectedCategory.ID == data.CategoryID
                          orderby data.TimeStamp
                          select data;
                }
                else
                {
                    //wenn die Karte nicht alle ist, dann nach der Karte berechnen
                    ret = from data in SystemContainer.StatisticsEntities.StatisticsData
                          where SystemContainer.DataManager.ID == data.DatabaseID
                          && ViewModel.SelectedCard.ID == data.CardID
                          && ViewModel.SelectedCategory.ID == data.CategoryID
                          orderby data.TimeStamp
                          select data;
                }
            }

            // The upper bound is exclusive and moved to the next midnight. A maximum at a day's
            // 00:00 therefore includes every entry up to, but not including, the start of the
            // following day.
            if (ViewModel.SelectedDateMaximum != null)
            {
                
                ret = from data in ret
                      // the date picker gives the day's midnight: the whole last day counts
                      where data.TimeStamp < ViewModel.SelectedDateMaximum.Value.Date.AddDays(1)
                      orderby data.TimeStamp 
                      select data;
            }
            // The lower bound is inclusive and compares the full value, time of day included.
            if (ViewModel.SelectedDateMinimum != null)
            {
                ret = from data in ret
                      where data.TimeStamp >= ViewModel.SelectedDateMinimum
                      orderby data.TimeStamp
                      select data;

            }
            ViewModel.FilteredStatistic = ret;

            RefreshChart();
        }

        void InitChart()
        {
            // The legend, area and both series are added once here. RefreshChart later only
            // replaces their points.
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea = new System.Windows.Forms.DataVisualization.Charting.ChartArea("Default");
            Legend legend = new Legend("Default");

            legend.Title = Helpers.LocalizeName("Chart_Legend");
            legend.Alignment = System.Drawing.StringAlignment.Center;
            legend.IsTextAutoFit = false;
            legend.BackColor = System.Drawing.Color.Transparent;
            legend.Docking = Docking.Bottom;
            legend.IsDockedInsideChartArea = false;
            // The legend is docked below the "Default" area but outside it, laid out as one row.
            legend.DockedToChartArea = "Default";
            legend.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,
            ((byte)(0)));
            legend.LegendStyle = LegendStyle.Row;
            

            View.Chart.Legends.Add(legend);
            

            this.View.Chart.BackColor = System.Drawing.Color.FromArgb(211, 223, 240);
            this.View.Chart.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            this.View.Chart.BorderlineColor = System.Drawing.Color.FromArgb(26, 59, 105);
            this.View.Chart.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this.View.Chart.BorderlineWidth = 2;
            this.View.Chart.BorderSkin.SkinStyle = System.Windows.Forms.DataVisualization.Charting.BorderSkinStyle.Emboss;
            


            // These 3D settings stay on the area, but Enable3D is set to false further down, so
            // the chart is drawn flat.
            chartArea.Area3DStyle.Enable3D = true;
            chartArea.Area3DStyle.Inclination = 15;
            chartArea.Area3DStyle.IsClustered = true;
            chartArea.Area3DStyle.IsRightAngleAxes = false;
            chartArea.Area3DStyle.Perspective = 10;
            chartArea.Area3DStyle.Rotation = 10;
            chartArea.Area3DStyle.WallWidth = 0;
            chartArea.BackColor = System.Drawing.Color.OldLace;
            
            this.View.Chart.ChartAreas.Add(chartArea);

            // The names "Default" and "Interpolated" are the keys RefreshChart uses, so renaming a
            // series here must be matched there.
            System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series("Default");
            series.LegendText = Helpers.LocalizeName("Statistics_Default");
            
            this.View.Chart.Series.Add(series);

            System.Windows.Forms.DataVisualization.Charting.Series interpolated = new System.Windows.Forms.DataVisualization.Charting.Series("Interpolated");
            interpolated.LegendText = Helpers.LocalizeName("Statistics_Interpolated");
            
            this.View.Chart.Series.Add(interpolated);

            View.Chart.Series["Default"].ChartType = SeriesChartType.Line;
            View.Chart.Series["Interpolated"].ChartType = SeriesChartType.Spline;

            View.Chart.Series["Default"].BorderWidth = 2;
            View.Chart.Series["Interpolated"].BorderWidth = 3;
            View.Chart.Series["Default"].ShadowColor = System.Drawing.Color.Black;
            View.Chart.Series["Interpolated"].ShadowColor = System.Drawing.Color.Black;
            View.Chart.Series["Default"].ShadowOffset = 2;
            View.Chart.Series["Interpolated"].ShadowOffset = 2;



            View.Chart.ChartAreas["Default"].AxisX.IsMarginVisible = false;
            // X values are plain positions 1..n rather than timestamps, so entries are spaced
            // evenly whatever their time gaps.
            View.Chart.ChartAreas["Default"].AxisX.IntervalType = DateTimeIntervalType.Number;
            View.Chart.ChartAreas["Default"].Area3DStyle.Enable3D = false;
            

            View.ChartHost.Loaded += new RoutedEventHandler(ChartHost_Loaded);
            
        }
        
        void ChartHost_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.ChartVisibility = Visibility.Visible;
            
        }

        void RefreshChart()
        {
            // The hide and the later show are both queued on the view's dispatcher, the hide
            // first.
            View.Dispatcher.BeginInvoke(new Action(() =>
            {
                ViewModel.ChartVisibility = Visibility.Collapsed;

            }));

            // Each ToList or Select on FilteredStatistic runs the query again. The array holds the
            // positions 1..n as X values.
            int[] x = new int[ViewModel.FilteredStatistic.ToList().Count];
            for (int i = 0; i < x.Length; i++)
            {
                x[i] = i + 1;
            }

            View.Chart.Series["Default"].Points.DataBindXY(x, ViewModel.FilteredStatistic.Select(data => data.Value));
            
            

            // Points are cleared first because InsertXY adds to any points left from the previous
            // selection.
            View.Chart.Series["Interpolated"].Points.Clear();
            double sum = 0; 
            List<StatisticsData> statistics = ViewModel.FilteredStatistic.ToList();
            // This is a moving average over at most the last 10 values. Example with values 1..12:
            // at i=0 it is 1/1=1, and at i=9 it is 55/10=5.5. At i=10 the sum is 55+11-1=65,
            // giving 6.5, the mean of values 2..11.
            for (int i = 0; i < statistics.Count; i++)
            {
                sum += statistics[i].Value;
                
                if (i >= 10)
                {
                    sum -= statistics[i - 10].Value;

                    // Inserting at index i after Clear keeps the points in order, each at X=i+1 to
                    // line up with the raw series.
                    View.Chart.Series["Interpolated"].Points.InsertXY(i, i + 1, sum / (10));
                }
                else
                    View.Chart.Series["Interpolated"].Points.InsertXY(i, i + 1, sum / (i + 1));

            }


            View.Dispatcher.BeginInvoke( new Action(() =>
            {
                ViewModel.ChartVisibility = Visibility.Visible;
                
            }));
        }

        

        void vm_ChangedCard(object sender, IdContainer container)
        {
            
        }

    }
}
