/*
 * Decodes an MP3 file through NAudio and converts it on the fly to 44.1 kHz, 16-bit stereo PCM.
 * Mono is spread to both channels and other sample rates are resampled.
 */
using System;
using System.IO;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace Evolution.IO
{
	/// <summary>
	/// An MP3 file read as 44.1 kHz, 16-bit, stereo PCM, the format the programs are played in.
	/// </summary>
	public class Mp3Stream : ReadOnceStream
	{
		private readonly Mp3FileReader reader;
		private readonly IWaveProvider pcm;

		public Mp3Stream(string path)
		{
			reader = new Mp3FileReader(path);
			ISampleProvider samples = reader.ToSampleProvider();
			if (samples.WaveFormat.Channels == 1)
				samples = new MonoToStereoSampleProvider(samples);
			if (samples.WaveFormat.SampleRate != 44100)
				samples = new WdlResamplingSampleProvider(samples, 44100);
			pcm = samples.ToWaveProvider16();
		}

		protected override int ReadNext(byte[] buffer, int offset, int count)
		{
			return pcm.Read(buffer, offset, count);
		}

		/// <summary>
		/// The length is worked out from the decoded duration: seconds × 44100 frames × 4 bytes per
		/// 16-bit stereo frame. For example, 10 s gives 1,764,000 bytes.
		/// </summary>
		public override long Length => (long)(reader.TotalTime.TotalSeconds * 44100) * 4;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				reader.Dispose();
			base.Dispose(disposing);
		}
	}
}
