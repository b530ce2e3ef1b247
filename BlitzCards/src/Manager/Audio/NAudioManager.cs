/*
 * Plays card audio by mixing each loaded stream into one shared mixer that feeds a single
 * DirectSound device. Init must run before Play or LoadFromStream, because it creates the mixer
 * and opens the device chosen in Preferences.AudioOut. Streams are kept in waves, keyed by file
 * path, so Play can rewind them and Stop can release them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BlitzCards.Data;
using NAudio.Wave;

namespace BlitzCards.Manager.Audio
{
    public class NAudioManager : IDisposable
    {
        /// <summary>
        /// Maps each file path, or the fixed key "Speech" for streamed audio, to its channel in the
        /// mixer.
        /// </summary>
        Dictionary<string, WaveChannel32> waves = new Dictionary<string,WaveChannel32>();
        private WaveMixerStream32 mixer;
        private bool isInitialized = false;

        public NAudioManager()
        {
        }

        protected IWavePlayer playbackDevice;

        public void LoadFromStream(Stream stream)
        {
            stream.Position = 0;
            var wave = new WaveFileReader(stream);
            var waveStream = new WaveChannel32(wave);

            // Only one streamed clip is tracked at a time, under the key "Speech": the one before
            // it leaves the mixer and is released.
            if(waves.ContainsKey("Speech"))
                Stop("Speech");
            waves.Add("Speech", waveStream);
            
            mixer.AddInputStream(waveStream);
            waveStream.Position = 0;
            
            // The device is started only if it is idle. A device that is already playing picks up
            // the new input through the mixer.
            if(playbackDevice.PlaybackState != PlaybackState.Playing)
            {
                playbackDevice.Play();
            }
        }

        public void Init()
        {
            // Runs at most once while audio is enabled. Dispose resets the flag so that ReInit can
            // build a new mixer.
            if(Preferences.IsAudioEnabled && !isInitialized)
            {
                mixer = new WaveMixerStream32();
                // With AutoStop off, the mixer keeps supplying data when no inputs are left, so
                // the device keeps running and new streams can be added later.
                mixer.AutoStop = false;
                EnsureDeviceCreated();
                // No device found: CreateDevice has switched audio off.
                if(playbackDevice == null)
                    return;
                playbackDevice.Init(mixer);
                isInitialized = true;
            }
        }
        
        public void ReInit()
        {
            Dispose();
            Init();
        }

        public void Stop(string filename)
        {

            if(waves.ContainsKey(filename))
            {
                mixer.RemoveInputStream(waves[filename]);
                waves[filename].Close();
                waves.Remove(filename);
            }
        }

        public void Play(string filename)
        {
        	if(!Preferences.IsAudioEnabled)
        		return;
        	
            if(waves.ContainsKey(filename))
            {
            	// A stream that is already loaded is replayed by rewinding it. If rewinding
            	// throws, the stream is dropped and then reloaded from the file.
            	try
            	{
                	waves[filename].Position = 0;
            	}
            	catch
            	{
            		Stop(filename);
            		Play(filename);
            	}
            }
            else
            {
                var mp3Reader = new Mp3FileReader(filename);
                var waveStream = new WaveChannel32(mp3Reader);

                waves.Add(filename, waveStream);
                mixer.AddInputStream(waveStream);
                waveStream.Position = 0;
            
                if(playbackDevice.PlaybackState != PlaybackState.Playing)
                {
                    playbackDevice.Play();
                }
            }
        }

        public void EnsureDeviceCreated()
        {
            if(playbackDevice == null)
            {
                CreateDevice(100);
            }
        }

        /// <summary>
        /// When no DirectSound device has the configured description, audio is switched off in
        /// Preferences and null is returned.
        /// </summary>
        public IWavePlayer CreateDevice(int latency)
        {
        	var device = GetDeviceDirectSoundOutput();
        	if(device == null)
        	{
        		Preferences.IsAudioEnabled = false;
        		return null;
        	}
        	playbackDevice = new NAudio.Wave.DirectSoundOut(device.Guid, Preferences.Latency);
        	return playbackDevice;
        }

        protected DirectSoundDeviceInfo GetDeviceDirectSoundOutput()
        {
            foreach(DirectSoundDeviceInfo d in DirectSoundOut.Devices)
            {
                if(d.Description == Preferences.AudioOut)
                    return d;
            }
            return null;
            
        }

        /// <summary>
        /// Returns the index of the first device whose product name equals Preferences.AudioOut, or
        /// 0 if none matches.
        /// </summary>
        protected int GetDeviceNumberWaveOutput()
        {
            // Look for the AudioDevice
            for(int i = 0; i < WaveOut.DeviceCount; i++)
            {
                if(WaveOut.GetCapabilities(i).ProductName == Preferences.AudioOut)
                    return i;
            }

            // return the default device
            return 0;
        }

        public void Dispose()
        {
            // The device, the tracked streams and the mixer are released when a device exists, also
            // after audio has been switched off. The flag below is reset in every case.
            if(playbackDevice != null)
            {
                playbackDevice.Stop();
                playbackDevice.Dispose();
                
                foreach(var wav in waves.Values)
                {
                    mixer.RemoveInputStream(wav);
                    wav.Dispose();
                }
                
                mixer.Dispose();
                waves.Clear();
                playbackDevice = null;
            }
            isInitialized = false;
        }
    }
}
