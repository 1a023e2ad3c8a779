using System.IO;
using NAudio.Lame;
using NAudio.Wave;

namespace Evolution.IO
{
	/// <summary>
	/// A stream that encodes the CD-format PCM (44.1 kHz, 16-bit, stereo) written to it into MP3 on
	/// the target stream, at 128 kbps.
	/// </summary>
	public class Mp3WriterStream : LameMP3FileWriter
	{
		public Mp3WriterStream(Stream target) : this(target, new WaveFormat(44100, 16, 2))
		{
		}

		internal Mp3WriterStream(Stream target, WaveFormat format) : base(target, format, 128)
		{
		}
	}
}
