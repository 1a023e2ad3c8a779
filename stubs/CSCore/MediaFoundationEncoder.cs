// Stand-in for CSCore (not served): the MP3 encoder of its Media Foundation wrapper, which
// encodes with the system's LAME library through the NAudio.Lame stand-in.
using System;
using NAudio.Lame;

namespace CSCore
{
	public class WaveFormat
	{
		public WaveFormat(int sampleRate, int bits, int channels)
		{
			SampleRate = sampleRate;
			BitsPerSample = bits;
			Channels = channels;
		}

		public int SampleRate { get; }
		public int BitsPerSample { get; }
		public int Channels { get; }
	}
}

namespace CSCore.MediaFoundation
{
	public class MediaFoundationEncoder : IDisposable
	{
		private readonly LameMP3FileWriter writer;

		private MediaFoundationEncoder(LameMP3FileWriter writer)
		{
			this.writer = writer;
		}

		/// <summary>
		/// An encoder of PCM in the given format into an MP3 file at the bit rate in bits per second.
		/// </summary>
		public static MediaFoundationEncoder CreateMP3Encoder(WaveFormat format, string targetFilename, int bitRate)
		{
			var pcm = new NAudio.Wave.WaveFormat(format.SampleRate, format.BitsPerSample, format.Channels);
			return new MediaFoundationEncoder(new LameMP3FileWriter(targetFilename, pcm, bitRate / 1000));
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			writer.Write(buffer, offset, count);
		}

		public void Dispose()
		{
			writer.Dispose();
		}
	}
}
