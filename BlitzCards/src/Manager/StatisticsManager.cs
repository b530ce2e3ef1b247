/*
 * Trims and queries learning statistics kept in the shared SystemContainer.StatisticsEntities
 * context, and moves a card's statistics between categories with undo. Clean runs CheckResize on a
 * background worker and raises Finished when the work completes. CheckResize applies the age limit
 * and then the count limit, each only when enabled in Preferences. GetNextWeakestCard returns a
 * random never-visited card if one other than the excluded card exists, else the visited card with
 * the lowest average value. ChangeCategory records each move on the static RollbackStack, which
 * Rollback undoes newest first and ResetRollback empties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BlitzCards.Data;
using BlitzStats;
using System.ComponentModel;
using System.Data.Linq;

namespace BlitzCards.Manager
{
    public class StatisticsManager
    {
        /// <summary>
        /// Calling Clean again while this worker is still busy makes RunWorkerAsync throw
        /// InvalidOperationException.
        /// </summary>
        BackgroundWorker statisticsWorker;
        public EventHandler Finished;
        /// <summary>
        /// Static, so moves from every instance share one undo history until ResetRollback or
        /// Rollback empties it.
        /// </summary>
        public static Stack<StatisticRollback> RollbackStack = new Stack<StatisticRollback>();

        public StatisticsManager()
        {
            statisticsWorker = new BackgroundWorker();
            statisticsWorker.DoWork += statisticsWorker_DoWork;
            statisticsWorker.RunWorkerCompleted += statisticsWorker_RunWorkerCompleted;
        }

        public void Clean()
        {
            statisticsWorker.RunWorkerAsync();
        }

        private void statisticsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised whether or not DoWork threw, since e.Error is not examined here.
            if (Finished != null)
                Finished(this, EventArgs.Empty);
        }

        private void statisticsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            StatisticsManager.CheckResize();
        }

        public static void CheckResize()
        {
            if (Preferences.IsLimitedStatisticsEnabled)
            {
                if (Preferences.IsStatisticsLimitDays)
                {
                    // With a limit of 30, every entry stamped earlier than this moment minus 30
                    // days is deleted.
                    DateTime maxDate = DateTime.Now - new TimeSpan(Preferences.StatisticsDaysLimitation, 0, 0, 0);
                    Resize(maxDate);
                }

                if (Preferences.IsStatisticsLimitSize)
                {
                    // Runs after the date trim, so it counts only the rows the date limit left.
                    Resize(Preferences.StatisticsSizeLimitation);
                }
            }
        }

        /// <summary>
        /// Deletes the oldest entries until the passed size is reached
        /// </summary>
        public static void Resize(int maxEntrys)
        {
            //Delete  StatisticsData till size passed
            if (SystemContainer.StatisticsEntities.StatisticsData.Count() > maxEntrys)
            {
                // With 120 rows and a limit of 100, diff is 20 and the 20 entries with the oldest
                // TimeStamp are deleted.
                int diff = SystemContainer.StatisticsEntities.StatisticsData.Count() - maxEntrys;
                Statistics db = SystemContainer.StatisticsEntities;

                List<StatisticsData> orderedList = db.StatisticsData.OrderBy(entry => entry.TimeStamp).ToList<StatisticsData>();
                for (int i = 0; i < diff; i++)
                {
                    db.StatisticsData.DeleteOnSubmit(orderedList[i]);
                }

                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Deletes all entries older than the passed date
        /// </summary>
        public static void Resize(DateTime maxDate)
        {
            Statistics db = SystemContainer.StatisticsEntities;
            // The comparison is strict, so an entry stamped exactly at maxDate is kept.
            var Entries = db.StatisticsData.Where(entry => entry.TimeStamp < maxDate).OrderBy(entry => entry.TimeStamp);
            db.StatisticsData.DeleteAllOnSubmit(Entries);
            db.SubmitChanges();
        }

        /// <summary>
        /// Finds the weakest card to train
        /// </summary>
        /// <param name="notAllowedCard">This card is not to avoid selecting it, even if 
        /// it is the weakest</param>
        public static Card GetNextWeakestCard(CardCategory category, Card notAllowedCard)
        {
            Statistics db = SystemContainer.StatisticsEntities;
            var categoryStatistics = db.StatisticsData.Where(entry => entry.CategoryID == category.ID);

            var allVisitedCardIds = (from entry in categoryStatistics
                                     orderby entry.TimeStamp
                                     select entry.CardID).Distinct();
            // The set drops the orderby ordering; only membership is used below.
            HashSet<string> visitedCardIds = new HashSet<string>(allVisitedCardIds);
            // The rows of deleted cards stay in the database: only the cards still in the category count.
            visitedCardIds.IntersectWith(category.Cards.Select(card => card.ID));

            #region check if never visited card can choosen
            // Even when this holds, the only unvisited card may be the excluded one, leaving
            // neverVisitedCount at zero and falling through to the average search.
            if (visitedCardIds.Count < category.Cards.Count)
            {
                // just pick a never visited card
                string notAllowedId = "";
                if (notAllowedCard != null)
                    notAllowedId = notAllowedCard.ID;

                var neverVisited = from entry in category.Cards
                                   where entry.ID != notAllowedId && !visitedCardIds.Contains(entry.ID)
                                   select entry;

                int neverVisitedCount = neverVisited.Count();

                if (neverVisitedCount > 0)
                {
                    Random rd = new Random();
                    List<Card> resultList = neverVisited.ToList();
                    // Next's upper bound is exclusive, so the index ranges over 0 to
                    // neverVisitedCount minus 1.
                    return resultList[rd.Next(0, neverVisitedCount)];
                }
            } 
            #endregion

            var statisticsData = from entry in db.StatisticsData
                                 where entry.CategoryID == category.ID
                                 select entry;

            int statisticsDataSize = 0; //compiler warning avoid

            // selecting all statistics would result in a high load
            if (!Preferences.IsLimitedOnStatistic)
                statisticsDataSize = statisticsData.Count();
            else
                statisticsDataSize = 100;

            // ToList pulls the rows into memory so the HashSet lookup and grouping run locally.
            var weakest = from entry in statisticsData.Take(statisticsDataSize).ToList()
                          where visitedCardIds.Contains(entry.CardID)
                          group entry by entry.CardID into g
                          select new { CardID = g.Key, Average = g.Average(entry => entry.Value) };

            // Empty when none of the taken rows belong to a card still in the category.
            if (weakest.Count() > 0)
            {
                var weakestOrdered = weakest.OrderBy(entry => entry.Average);

                if (notAllowedCard != null)
                {
                    var weakToList = weakestOrdered.ToList();
                    // Find yields null when the excluded card has no average, and removing null
                    // leaves the list unchanged.
                    weakToList.Remove(weakToList.Find(x => x.CardID == notAllowedCard.ID));
                    // With no other card in the list, the weakest is the not-allowed card itself.
                    if (weakToList.Count > 0)
                        return category.Cards.First(card => card.ID == weakToList.First().CardID);
                }
                // Reached also when the excluded card is the only one with an average, so it can
                // still be returned.
                return category.Cards.First(card => card.ID == weakestOrdered.First().CardID);
            }

            // Falls back to the first card in the category when no average could be computed.
            return category.Cards.First();
        }

        public static void ChangeCategory(string sourceCategory, string destinationCategory, string cardID)
        {
            Statistics db = SystemContainer.StatisticsEntities;
            var items = from entry in db.StatisticsData
                        where entry.CategoryID == sourceCategory && entry.CardID == cardID
                        select entry;

            // The query is materialised first so the rows to copy and delete are fixed before any
            // change is queued.
            MoveStatistics(db, items.ToList(), destinationCategory);

            // Stored as category names and card ID, so Rollback finds the moved rows again by
            // querying the destination.
            RollbackStack.Push(new StatisticRollback(sourceCategory, destinationCategory, cardID));

            db.SubmitChanges();
        }

        public static void ResetRollback()
        {
            RollbackStack.Clear();
        }

        public static void Rollback()
        {
            // Popping newest first undoes chained moves in reverse: A to B then B to C is undone
            // as C to B, then B to A.
            while (RollbackStack.Count > 0)
            {
                Statistics db = SystemContainer.StatisticsEntities;
                var rollbackItem = RollbackStack.Pop();

                var items = from entry in db.StatisticsData
                            where entry.CategoryID == rollbackItem.DestinationCategory && entry.CardID == rollbackItem.CardID
                            select entry;

                MoveStatistics(db, items.ToList(), rollbackItem.SourceCategory);
                // A query does not see pending changes: the next move back reads what this one has moved.
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// The category is part of a row's key, which LINQ to SQL does not let change: each row is
        /// replaced by a copy in the other category.
        /// </summary>
        private static void MoveStatistics(Statistics db, List<StatisticsData> items, string category)
        {
            foreach (StatisticsData change in items)
            {
                // Every column is copied except CategoryID, which takes the new category.
                db.StatisticsData.InsertOnSubmit(new StatisticsData { UserID = change.UserID, DatabaseID = change.DatabaseID, CategoryID = category,
                    CardID = change.CardID, TimeStamp = change.TimeStamp, Value = change.Value, LearnMode = change.LearnMode });
            }
            // Inserts and deletes stay queued until the caller's SubmitChanges applies them
            // together.
            db.StatisticsData.DeleteAllOnSubmit(items);
        }
    }
}
