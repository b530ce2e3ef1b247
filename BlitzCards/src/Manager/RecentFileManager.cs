/*
 * Keeps the most recently opened card sets as a first-in, first-out queue capped at five entries,
 * skips files already in it, and returns a list copy after every add.
 */
using System.Collections.Generic;
using System.Linq;
using BlitzFramework.Presentation;
using BlitzCards.Data;

namespace BlitzCards.Manager
{
    public class RecentFileManager : NotifyPropertyChanged
    {
        /// <summary>
        /// Holds all recent files
        /// </summary>
        public Queue<RecentFile> recentFiles = new Queue<RecentFile>();

        /// <summary>
        /// Adds the given recent file to the queue only if it isn't already known.
        /// To ensure that there are only real Recent files in it (no empty ones)
        /// </summary>
        /// <returns>a list of the new recent files</returns>
        public List<RecentFile> Add(RecentFile recentFile)
        {
            // Entries are matched by Filename only; a known file leaves the queue and its order
            // unchanged.
            foreach (RecentFile rf in recentFiles)
            {
                if (rf.Filename == recentFile.Filename)
                {
                    return recentFiles.ToList<RecentFile>();
                }
            }

            // At five entries the oldest is dropped first: with A to E queued, adding F leaves B
            // to F.
            if (recentFiles.Count == 5) //only the 5 recent files
            {
                recentFiles.Dequeue();
            }
            recentFiles.Enqueue(recentFile);

            return recentFiles.ToList<RecentFile>();
        }
    }
}
