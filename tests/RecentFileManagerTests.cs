/*
 * Checks RecentFileManager.Add, which returns the current list: adding a file name already present
 * leaves one entry, and the list holds five files, dropping the oldest when a sixth arrives.
 */
using System.Linq;
using BlitzCards.Data;
using BlitzCards.Manager;
using Xunit;

namespace BlitzCards.Tests
{
    public class RecentFileManagerTests
    {
        [Fact]
        public void KnownFileIsNotAddedTwice()
        {
            var manager = new RecentFileManager();
            manager.Add(new RecentFile("a.bcdb"));
            var files = manager.Add(new RecentFile("a.bcdb"));

            Assert.Single(files);
        }

        [Fact]
        public void SixthFilePushesOutTheOldest()
        {
            var manager = new RecentFileManager();
            foreach (string name in new[] { "a", "b", "c", "d", "e" })
                manager.Add(new RecentFile(name));

            var files = manager.Add(new RecentFile("f"));

            // The returned list runs from oldest to newest.
            Assert.Equal(new[] { "b", "c", "d", "e", "f" }, files.Select(f => f.Filename));
        }
    }
}
