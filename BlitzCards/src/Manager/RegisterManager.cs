using BlitzCards.Controllers;
using BlitzCards.Data;
using BlitzFramework.Helpers;

namespace BlitzCards.Manager
{
    public static class RegisterManager
    {
        /// <summary>
        /// The key check of the register dialog: whether the name and key pass it.
        /// </summary>
        public static bool IsValidKey(string name, string key)
        {
            bool isWrong = false;
            string reg = key.ToLower();
            name = name.ToLower();

            if (name == "giveawayoftheday")
            {
                isWrong = true;
            }

            bool isRegistered = false;

            if (!isWrong)
            {
                string current;
                foreach (char c in new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' })
                {
                    current = KeyHelpers.GetMD5Hash(name + "BlitzCards" + c);
                    if (current.ToLower() == reg)
                    {
                        isRegistered = true;
                    }
                }
            }

            return isRegistered && !isWrong;
        }

        /// <summary>
        /// Reminds an unregistered copy to register by opening the register dialog over the main
        /// window; the action that called it goes on afterwards.
        /// </summary>
        public static void ValidateRegistration()
        {
            if (!Preferences.IsRegistered)
            {
                new RegisterController(SystemContainer.MainWindow);
            }
        }
    }
}
