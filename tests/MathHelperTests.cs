/*
 * Checks PercentualPart's rounding: 1 of 8 is 12.5 percent and gives 13, so halves round away from
 * zero rather than to even.
 */
using BlitzFramework.Helpers;
using Xunit;

namespace BlitzCards.Tests
{
    public class MathHelperTests
    {
        [Fact]
        public void PercentualPartRoundsHalvesAwayFromZero()
        {
            Assert.Equal(33, MathHelper.PercentualPart(3, 1));
            Assert.Equal(67, MathHelper.PercentualPart(3, 2));
            Assert.Equal(13, MathHelper.PercentualPart(8, 1));
        }
    }
}
