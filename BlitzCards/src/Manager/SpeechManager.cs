using System.Collections.Generic;
using System.Speech.Synthesis;
using System.Windows;
using BlitzCards.Data;
using BlitzFramework.Converter;

namespace BlitzCards.Manager
{
    /// <summary>
    /// Manages the synthesizer speech functionality.
    /// </summary>
    public class SpeechManager
    {
        /// <summary>
        /// Gets all voices that are installed on the system
        /// </summary>
        public IEnumerable<InstalledVoice> GetVoices()
        {
            return speech.GetInstalledVoices();
        }

        private static SpeechSynthesizer speech = new SpeechSynthesizer();

        /// <summary>
        /// Let the system say the card according to the settings.
        /// </summary>
        public void Say(Card toSay)
        {
            XamlTextConverter converter = new XamlTextConverter();
            /// Talk the content of the field front.
            string spoken = string.Empty;
            if (Preferences.SpeakFront)
            {
                object convertedFront = converter.Convert(toSay.Front, typeof(string), null, null);
                if (convertedFront != null)
                {
                    spoken += convertedFront.ToString() + " ";
                }
            }
            /// Talk the content of the field back.
            if (Preferences.SpeakBack)
            {
                object convertedBack = converter.Convert(toSay.Back, typeof(string), null, null);
                if (convertedBack != null)
                {
                    spoken += convertedBack.ToString();
                }
            }
            /// Speak it.
            try
            {
                speech.SelectVoice(Preferences.SpeechOut);
                speech.SetOutputToDefaultAudioDevice();
                speech.SpeakAsync(spoken);
            }
            catch (System.Exception)
            {
            }
        }
    }
}
