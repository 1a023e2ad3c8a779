using System.IO;
using Evolution.Win32;

namespace Evolution.IO
{
	/// <summary>
	/// Writes PCM into MP3 on the given stream; the encoder is flushed on Close.
	/// </summary>
	public class Mp3Writer
	{
		private readonly Mp3WriterStream encoder;

		public Mp3Writer(Stream output, MultiMediaInterface.WaveFormat format)
		{
			encoder = new Mp3WriterStream(output, new NAudio.Wave.WaveFormat(format.SamplesPerSec, format.BitsPerSample, format.Channels));
		}

		public void Write(byte[] buffer)
		{
			Write(buffer, 0, buffer.Length);
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			encoder.Write(buffer, offset, count);
		}

		public void Close()
		{
			encoder.Dispose();
		}
	}
}
