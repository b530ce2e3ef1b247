/*
 * Checks that IsOneSelected is false for a new TestModes and turns true once a mode such as
 * IsYesNo is switched on.
 */
using BlitzCards.Data;
using Xunit;

namespace BlitzCards.Tests
{
    public class TestModesTests
    {
        [Fact]
        public void IsOneSelectedNeedsOneModeSwitchedOn()
        {
            var modes = new TestModes();
            Assert.False(modes.IsOneSelected());

            modes.IsYesNo = true;
            Assert.True(modes.IsOneSelected());
        }
    }
}
