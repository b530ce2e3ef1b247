/*
 * Checks that OpenWavStream reads a WAV file's format and length: 1600 bytes of 16-bit mono
 * samples at 8000 Hz, i.e. 800 samples or a tenth of a second, are written to a temp file and read
 * back.
 */
using System.IO;
using BlitzCards.Manager;
using NAudio.Wave;
using Xunit;

namespace BlitzCards.Tests
{
    public class AudioManagerTests
    {
        [Fact]
        public void WaveFileIsReadAsWave()
        {
            string path = Path.Combine(Path.GetTempPath(), "BlitzCardsAudioTest.wav");
            using (var writer = new WaveFileWriter(path, new WaveFormat(8000, 16, 1)))
            {
                writer.Write(new byte[1600], 0, 1600);
            }

            using (WaveStream stream = SingleAudioPlayback.OpenWavStream(path))
            {
                Assert.Equal(8000, stream.WaveFormat.SampleRate);
                Assert.Equal(1600, stream.Length);
            }
            // The file is deleted only after the using block has disposed the stream.
            File.Delete(path);
        }
    }
}
