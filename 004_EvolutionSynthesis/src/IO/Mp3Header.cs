using System;
using System.IO;

namespace Evolution.IO
{
	/// <summary>
	/// Reads the MPEG Layer III frame headers of a file: whether it holds MP3 frames, and their
	/// total playing time.
	/// </summary>
	public class Mp3Header
	{
		private static readonly int[] Mpeg1Bitrates = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
		private static readonly int[] Mpeg2Bitrates = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
		private static readonly int[] SampleRates = { 44100, 48000, 32000 };

		private readonly TimeSpan length;

		public Mp3Header(string path)
		{
			if (!File.Exists(path))
				return;

			byte[] data = File.ReadAllBytes(path);
			int at = 0;
			// An ID3v2 tag comes first; its size is stored in four 7-bit bytes.
			if (data.Length >= 10 && data[0] == 'I' && data[1] == 'D' && data[2] == '3')
				at = 10 + (data[6] << 21 | data[7] << 14 | data[8] << 7 | data[9]);

			double seconds = 0;
			int frames = 0;
			while (at + 4 <= data.Length)
			{
				int frameLength = ReadFrame(data, at, out int samples, out int sampleRate);
				// Before the first frame, a header counts only when another one follows it, so
				// stray sync bits in other data are skipped.
				if (frames == 0 && frameLength > 0)
					frameLength = at + frameLength + 4 <= data.Length && ReadFrame(data, at + frameLength, out _, out _) > 0 ? frameLength : 0;
				if (frameLength > 0)
				{
					seconds += (double)samples / sampleRate;
					frames++;
					at += frameLength;
				}
				else if (frames == 0)
					at++;
				else
					break;
			}

			Valid = frames > 0;
			length = TimeSpan.FromSeconds(seconds);
		}

		/// <summary>
		/// The length of the Layer III frame whose header starts at the offset, or 0 when none does.
		/// </summary>
		private static int ReadFrame(byte[] data, int at, out int samples, out int sampleRate)
		{
			samples = sampleRate = 0;
			int header = data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
			int version = (header >> 19) & 3;      // 0: MPEG 2.5, 2: MPEG 2, 3: MPEG 1
			int layer = (header >> 17) & 3;        // 1: Layer III
			int bitrateIndex = (header >> 12) & 15;
			int rateIndex = (header >> 10) & 3;
			if ((header & unchecked((int)0xFFE00000)) != unchecked((int)0xFFE00000) || version == 1 || layer != 1
				|| bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
				return 0;

			bool mpeg1 = version == 3;
			int bitrate = (mpeg1 ? Mpeg1Bitrates : Mpeg2Bitrates)[bitrateIndex] * 1000;
			sampleRate = SampleRates[rateIndex] >> (mpeg1 ? 0 : version == 2 ? 1 : 2);
			samples = mpeg1 ? 1152 : 576;
			int padding = (header >> 9) & 1;
			return samples / 8 * bitrate / sampleRate + padding;
		}

		public bool Valid { get; }

		public string FormattedLength => string.Format("{0}:{1:00}", (int)length.TotalMinutes, length.Seconds);
	}
}
