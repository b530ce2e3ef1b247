using BlitzCards.Controllers;
using BlitzCards.Data;

namespace BlitzCards.Manager
{
    public static class RegisterManager
    {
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
