/*
 * Checks that IsValidKey refuses a key that doesn't match the name, an empty key, and the third
 * name together with that same key.
 */
using BlitzCards.Manager;
using Xunit;

namespace BlitzCards.Tests
{
    public class RegisterManagerTests
    {
        [Fact]
        public void KeyCheckRefusesWrongAndEmptyKeysAndTheRefusedName()
        {
            Assert.False(RegisterManager.IsValidKey("Jane Doe", "0123456789abcdef0123456789abcdef"));
            Assert.False(RegisterManager.IsValidKey("Jane Doe", string.Empty));
            Assert.False(RegisterManager.IsValidKey("GiveAwayOfTheDay", "0123456789abcdef0123456789abcdef"));
        }
    }
}
