using System.Runtime.InteropServices;

namespace Evolution.Win32
{
	/// <summary>
	/// The Windows multimedia calls (winmm) that the program makes, and the wave format it plays.
	/// </summary>
	public class MultiMediaInterface
	{
		[DllImport("winmm.dll")]
		public static extern int waveOutGetVolume(int deviceId, ref int volume);

		[DllImport("winmm.dll")]
		public static extern int waveOutSetVolume(int deviceId, int volume);

		/// <summary>
		/// A PCM wave format.
		/// </summary>
		public class WaveFormat
		{
			public WaveFormat(int samplesPerSec, int bitsPerSample, int channels)
			{
				SamplesPerSec = samplesPerSec;
				BitsPerSample = bitsPerSample;
				Channels = channels;
			}

			public int SamplesPerSec { get; }
			public int BitsPerSample { get; }
			public int Channels { get; }

			/// <summary>
			/// 44.1 kHz, 16-bit, stereo: the format of the samples and programs.
			/// </summary>
			public static WaveFormat DefaultPlayFormat => new WaveFormat(44100, 16, 2);
		}
	}
}
