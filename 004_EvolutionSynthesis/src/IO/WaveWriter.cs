using System.IO;
using Evolution.Win32;
using NAudio.Wave;

namespace Evolution.IO
{
	/// <summary>
	/// Writes PCM into a RIFF WAV on the given stream. The header is brought up to date after each
	/// write, so the file is whole even where its caller closes only the stream.
	/// </summary>
	public class WaveWriter
	{
		private readonly WaveFileWriter writer;

		public WaveWriter(Stream output, MultiMediaInterface.WaveFormat format)
		{
			writer = new WaveFileWriter(output, new WaveFormat(format.SamplesPerSec, format.BitsPerSample, format.Channels));
		}

		public void Write(byte[] buffer)
		{
			Write(buffer, 0, buffer.Length);
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			writer.Write(buffer, offset, count);
			writer.Flush();
		}

		public void Close()
		{
			writer.Dispose();
		}
	}
}
