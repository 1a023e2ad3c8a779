using System.IO;
using Evolution.Win32;
using NAudio.Wave;

namespace Evolution.IO
{
	/// <summary>
	/// Writes PCM into a RIFF WAV on the given stream; the header is completed on Close.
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
		}

		public void Close()
		{
			writer.Dispose();
		}
	}
}
