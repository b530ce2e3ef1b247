/*
 * Checks that ClearMetadata sets the summary and both author fields to null and turns editing back
 * on, while the ID and the category list stay as they were.
 */
using BlitzCards.Data;
using Xunit;

namespace BlitzCards.Tests
{
    public class DataManagerTests
    {
        [Fact]
        public void ClearMetadataKeepsIdAndCategoriesAndAllowsEditing()
        {
            var manager = new DataManager { Summary = "s", CreatedBy = "c", ModifiedBy = "m", CanEdit = false };
            manager.Categories.Add(new CardCategory());
            // The ID is read before clearing so it can be compared afterwards.
            string id = manager.ID;

            manager.ClearMetadata();

            Assert.Null(manager.Summary);
            Assert.Null(manager.CreatedBy);
            Assert.Null(manager.ModifiedBy);
            Assert.True(manager.CanEdit);
            Assert.Equal(id, manager.ID);
            Assert.Single(manager.Categories);
        }
    }
}
