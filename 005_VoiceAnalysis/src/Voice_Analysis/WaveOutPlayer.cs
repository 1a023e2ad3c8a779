using System;
using System.IO;
using NAudio.Wave;

namespace Voice_Analysis
{
    /// <summary>
    /// Plays a stream of 44.1 kHz, 16-bit, stereo PCM from the moment it is created until the
    /// stream ends or StopPlaying is called.
    /// </summary>
    public class WaveOutPlayer : IDisposable
    {
        private readonly WaveOutEvent output = new WaveOutEvent();

        public WaveOutPlayer(Stream stream)
        {
            output.Init(new RawSourceWaveStream(stream, new WaveFormat(44100, 16, 2)));
            output.Play();
        }

        public void StopPlaying()
        {
            output.Stop();
        }

        public void Dispose()
        {
            output.Dispose();
        }
    }
}
