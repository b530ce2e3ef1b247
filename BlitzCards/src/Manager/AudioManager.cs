/*
 * Plays sound files through NAudio. The abstract base lazily builds one output device, WaveOut or
 * DirectSound depending on the static audioSetup string, and picks the hardware whose name equals
 * Preferences.AudioOut. MultiAudioPlayback feeds a 32-bit mixer, so each loaded mp3 plays on top
 * of the earlier ones, and it does setup and loading on separate highest-priority threads.
 * SingleAudioPlayback holds one file at a time, must be loaded before Play, and rewinds to the
 * start on Stop. Both release the device and their streams in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BlitzCards.Data;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System.Threading;

namespace BlitzCards.Manager
{
    /// <summary>
    /// Abstract class to handle audio playback.
    /// We need it because Blitzcards audio support two types of
    /// file types (.mp3 and .wav)
    /// </summary>
    /// <remarks>
    /// References:
    /// http://naudio.codeplex.com/
    /// http://msdn.microsoft.com/en-us/library/ms713724%28v=vs.85%29.aspx
    /// http://msdn.microsoft.com/en-us/library/ms713724%28v=vs.85%29.aspx
    /// </remarks>
    public abstract class AbstractAudioManager
    {
        /// <summary>
        /// The preferred setting for audio output to use.
        /// For more information, please consult the NAudio documentations
        /// </summary>
        public static string audioSetup = "DirectSound";

        /// <summary>
        /// Created at most once through EnsureDeviceCreated and shared by the subclasses;
        /// CreateDevice assigns this field as well as returning it.
        /// </summary>
        protected IWavePlayer playbackDevice;

        /// <summary>
        /// Ensures that a playback device is created ever single time.
        /// </summary>
        public void EnsureDeviceCreated()
        {
            // Only the first call creates a device; later calls reuse it until a subclass disposes
            // it and sets it to null.
            if (playbackDevice == null)
            {
                CreateDevice(100);
            }
        }

        /// <summary>
        /// Retrieves a new audio playback device
        /// </summary>
        /// <param name="latency">Latency in milliseconds</param>
        /// <returns></returns>
        public IWavePlayer CreateDevice(int latency)
        {
            // audioSetup selects the backend; any value other than WaveOut or DirectSound returns
            // null and leaves playbackDevice as it was.
            if (audioSetup == "WaveOut")
            {
                WaveCallbackStrategy strategy = WaveCallbackStrategy.NewWindow;
                if (strategy == WaveCallbackStrategy.Event)
                {
                    WaveOutEvent waveout = new WaveOutEvent();
                    waveout.DeviceNumber = GetDeviceNumberWaveOutput();
                    // Both backends take their latency from Preferences.Latency.
                    waveout.DesiredLatency = Preferences.Latency;
                    playbackDevice = waveout;
                }
                else
                {
                    WaveCallbackInfo waveCallbackInfo = strategy == WaveCallbackStrategy.NewWindow ? WaveCallbackInfo.NewWindow() : WaveCallbackInfo.FunctionCallback();
                    WaveOut waveout = new WaveOut(waveCallbackInfo);
                    waveout.DeviceNumber = GetDeviceNumberWaveOutput();
                    waveout.DesiredLatency = Preferences.Latency;
                    playbackDevice = waveout;
                }
                return playbackDevice;
            }
            else if (audioSetup == "DirectSound")
            {
                // The DirectSound device is looked up by its description and opened by its Guid; with
                // no match the default device is used, as GetDeviceNumberWaveOutput does for WaveOut.
                DirectSoundDeviceInfo device = GetDeviceDirectSoundOutput();
                playbackDevice = new DirectSoundOut(device != null ? device.Guid : DirectSoundOut.DSDEVID_DefaultPlayback, Preferences.Latency);

                return playbackDevice;
            }

            return null;
        } 


        /// <summary>
        /// Retrieves an output device (DirectSound) for audio reproduction
        /// </summary>
        /// <returns></returns>
        protected DirectSoundDeviceInfo GetDeviceDirectSoundOutput()
        {
            // Compares each device description with Preferences.AudioOut and returns the first
            // exact match, or null if none matches.
            foreach (DirectSoundDeviceInfo device in DirectSoundOut.Devices)
            {
                if (device.Description == Preferences.AudioOut)
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Retrieves an output device (WaveOut) for audio reproduction
        /// </summary>
        /// <returns></returns>
        protected int GetDeviceNumberWaveOutput()
        {
            // Device numbers run from 0 to DeviceCount - 1; the first device whose product name
            // equals Preferences.AudioOut is chosen, and with no match device 0 is used.
            for (int i = 0; i < WaveOut.DeviceCount; i++)
            {
                if (WaveOut.GetCapabilities(i).ProductName == Preferences.AudioOut)
                {
                    return i;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Results in audio output which nevers ends (overlaps, overdrive(!))
    /// recommendation: Use only one Instance!
    /// </summary>
    public class MultiAudioPlayback : AbstractAudioManager, IDisposable
    {
        /// <summary>
        /// Every loaded file becomes an input of this one mixer; waves keeps the inputs so Dispose
        /// can release each of them.
        /// </summary>
        private WaveMixerStream32 mixer;
        private List<WaveChannel32> waves = new List<WaveChannel32>();
        /// <summary>
        /// Set when the setup thread has created the mixer and the device.
        /// </summary>
        private ManualResetEvent ready = new ManualResetEvent(false);

        public MultiAudioPlayback()
        {
            // Mixer creation and device setup run on a separate highest-priority thread, so the
            // constructor returns before the device is initialised; Load and Dispose wait for that
            // thread to finish.
            new Thread(new ThreadStart(delegate()
            {
                mixer = new WaveMixerStream32();
                // With AutoStop off, the mixer keeps reading silence after every input ends, so
                // the device stays in the Playing state and later inputs are heard straight away.
                mixer.AutoStop = false;
                EnsureDeviceCreated();
                playbackDevice.Init(mixer);
                ready.Set();
            }))
            { Priority = ThreadPriority.Highest }.Start();
           
        }

        /// <summary>
        /// Loads the given filename as audio
        /// works only with mp3 files
        /// </summary>
        /// <param name="filename">a mp3 audio file</param>
        public void Load(string filename)
        {
            // Each call opens a new mp3 reader and adds it as another mixer input, so several
            // sounds can overlap; inputs are not removed before Dispose.
            new Thread(new ThreadStart(delegate()
            {
                WaveStream mp3Reader = new Mp3FileReader(filename);
                WaveChannel32 input = new WaveChannel32(mp3Reader);
                ready.WaitOne();
                // Loads on other threads add to the same list and mixer one at a time.
                lock (waves)
                {
                    waves.Add(input);
                    mixer.AddInputStream(input);
                    input.Position = 0;

                    // Play is started only once; while the device is already playing, a new input
                    // simply joins the mix.
                    if (playbackDevice.PlaybackState != PlaybackState.Playing)
                    {
                        playbackDevice.Play();
                    }
                }
            }))
            { Priority = ThreadPriority.Highest }.Start();
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
            // Stops output before disposing the device, then disposes the mixer and every channel
            // added by Load.
            ready.WaitOne();
            playbackDevice.Stop();
            playbackDevice.Dispose();
            mixer.Dispose();
            lock (waves)
            {
                foreach (WaveChannel32 wave in waves)
                {
                    wave.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// A class to handle audio playback.
    /// At the moment it only supports mp3
    /// Supports only one audio stream
    /// </summary>
    public class SingleAudioPlayback : AbstractAudioManager, IDisposable
    {
        private WaveStream fileStream;
        private SampleChannel sampleChannel;

        public SingleAudioPlayback()
        {
        }

        /// <summary>
        /// Order matters: playback is stopped and the previous file closed before the device is
        /// ensured and initialised with the new file.
        /// </summary>
        public void Load(string fileName)
        {
            Stop();
            CloseFile();
            EnsureDeviceCreated();
            OpenFile(fileName);
        }

        private void CloseFile()
        {
            if (fileStream != null)
            {
                fileStream.Close();
                fileStream.Dispose();
                // Setting the field to null lets Play see that no file is loaded.
                fileStream = null;
            }
        }

        private void OpenFile(string fileName)
        {
            // CreateInputStream also stores the stream in fileStream, which Stop rewinds and
            // CloseFile releases; SampleChannel turns it into float samples, and
            // SampleToWaveProvider turns those back into a wave provider for Init.
            WaveStream inputStream = CreateInputStream(fileName);
            sampleChannel = new SampleChannel(inputStream);

            playbackDevice.Init(new SampleToWaveProvider(sampleChannel));
        }

        #region Create audio streams
        /// <summary>
        /// Creates an audio stream for a given filename type
        /// </summary>
        /// <param name="fileName">.mp3 audio file or .wav file</param>
        /// <returns>a audio stream</returns>
        protected WaveStream CreateInputStream(string fileName)
        {
            // The format is chosen by extension with a case-sensitive EndsWith, so for example
            // song.MP3 falls through to the exception.
            if (fileName.EndsWith(".wav"))
            {
                fileStream = OpenWavStream(fileName);
            }
            else if (fileName.EndsWith(".mp3"))
            {
                fileStream = new Mp3FileReader(fileName);
            }
            else
            {
                throw new InvalidOperationException("Unsupported extension");
            }
            return fileStream;
        }

        public static WaveStream OpenWavStream(string fileName)
        {
            return new WaveFileReader(fileName);
        }
        #endregion

        public void Play()
        {
            // Does nothing until Load has created both the device and the file stream, and nothing
            // while the device is already playing.
            if (playbackDevice != null && fileStream != null)
            {
                if (playbackDevice.PlaybackState != PlaybackState.Playing)
                {
                    // A device that cannot start throws to the caller.
                    playbackDevice.Play();
                }
            }
        }

        public void Pause()
        {
            // Pause keeps the stream position, unlike Stop.
            if (playbackDevice != null)
            {
                playbackDevice.Pause();
            }
        }

        public void Stop()
        {
            if (playbackDevice != null)
            {
                playbackDevice.Stop();
                if (fileStream != null)
                {
                    // Rewinding makes the next Play start from the beginning of the file.
                    fileStream.Position = 0;
                }
            }
        }

        public void Dispose()
        {
            // The device is set to null after disposal, so a later Load would create a new one
            // through EnsureDeviceCreated.
            Stop();
            if (playbackDevice != null)
            {
                playbackDevice.Stop();
                playbackDevice.Dispose();
                playbackDevice = null;
            }
            
            CloseFile();
        }
    }
}
