using System;
using System.IO;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;

namespace Evolution.IO
{
	/// <summary>
	/// An MP3 file read as 44.1 kHz, 16-bit, stereo PCM, the format the programs are played in.
	/// </summary>
	public class Mp3Stream : Stream
	{
		private readonly Mp3FileReader reader;
		private readonly IWaveProvider pcm;
		private long position;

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

		public override int Read(byte[] buffer, int offset, int count)
		{
			int read = pcm.Read(buffer, offset, count);
			position += read;
			return read;
		}

		public override long Length => (long)(reader.TotalTime.TotalSeconds * 44100) * 4;

		public override long Position
		{
			get { return position; }
			set { throw new NotSupportedException("An MP3 stream is read once, from its start."); }
		}

		public override bool CanRead => true;
		public override bool CanSeek => false;
		public override bool CanWrite => false;

		public override void Flush()
		{
			throw new InvalidOperationException("An MP3 stream is read-only.");
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException("An MP3 stream is read once, from its start.");
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException("An MP3 stream is read-only.");
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException("An MP3 stream is read-only.");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				reader.Dispose();
			base.Dispose(disposing);
		}
	}
}
