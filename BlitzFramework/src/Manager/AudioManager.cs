/*
 * Lets the user pick an MP3 file in a dialog and returns its whole content as bytes, or null when
 * the dialog is not confirmed.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Windows.Controls;

namespace BlitzFramework.Manager
{
    public class AudioManager
    {
        public static byte[] OpenAudio()
        {
            OpenFileDialog ofd = new OpenFileDialog();

            ofd.Filter = "MP3 (*.mp3)|*.mp3";

            bool? okResult = ofd.ShowDialog();

            // ShowDialog gives null or false on cancel, so only true reads the file.
            if (okResult != null && okResult == true)
            {
                Stream fis = File.Open(ofd.FileName, FileMode.Open, FileAccess.Read);
                Byte[] data = new Byte[fis.Length];

                fis.Read(data, 0, data.Length);
                fis.Close();

                return data;
            }

            return null;
        }
    }
}
