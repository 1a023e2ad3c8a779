/*
 * Runs the AudioProcessor program in this process through ExecuteAssembly and checks its exit
 * code, the files it leaves and their tags. The arguments are a mode, the mix file, the target, a
 * name and the output format. MakeTone writes the mix as a stereo WAV. Each test works in a new
 * folder under the temporary path, named by a GUID.
 */
using System;
using System.IO;
using NAudio.Wave;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class AudioProcessorTests
	{
		static readonly string Exe = typeof(AudioProcessor.AudioMixer).Assembly.Location;

		internal static string MakeTone(string folder, string name, int seconds = 2)
		{
			Directory.CreateDirectory(folder);
			string path = Path.Combine(folder, name);
			using (var writer = new WaveFileWriter(path, new WaveFormat(44100, 16, 2)))
			{
				for (int i = 0; i < 44100 * seconds; i++)
				{
					// An amplitude of 8000 is about a quarter of full scale. The short is scaled
					// back to a float because WriteSample takes floats, and the same value goes to
					// both channels of each frame.
					short s = (short)(8000 * Math.Sin(2 * Math.PI * 440 * i / 44100));
					writer.WriteSample(s / 32768f);
					writer.WriteSample(s / 32768f);
				}
			}
			return path;
		}

		static string NewFolder() => Path.Combine(Path.GetTempPath(), "va-tests", Guid.NewGuid().ToString("N"));

		[Fact]
		public void Mp3ModeWritesATaggedMp3AndDeletesTheMix()
		{
			string folder = NewFolder();
			string mix = MakeTone(folder, "mix.wav");
			string target = Path.Combine(folder, "program.mp3");

			// Exit code 0 means success. The program must also have deleted the mix it was given.
			int rc = AppDomain.CurrentDomain.ExecuteAssembly(Exe, new[] { "fg", mix, target, "program", "MP3" });

			Assert.Equal(0, rc);
			Assert.False(File.Exists(mix));
			using (var file = TagLib.File.Create(target))
			{
				Assert.Equal("Calm Wave Studio", file.Tag.Title);
				// The range 1.9 to 2.2 seconds allows for the encoder's padding around the
				// two-second tone.
				Assert.InRange(file.Properties.Duration.TotalSeconds, 1.9, 2.2);
			}
		}

		[Fact]
		public void WavModeWritesATaggedWavDecodedFromAnMp3AndRemovesTheMp3()
		{
			string folder = NewFolder();
			string mix = MakeTone(folder, "mix.wav");
			string target = Path.Combine(folder, "program.wav");

			Assert.Equal(0, AppDomain.CurrentDomain.ExecuteAssembly(Exe, new[] { "fg", mix, target, "program", "wav" }));

			Assert.False(File.Exists(mix));
			// The WAV is decoded from an intermediate MP3, which must be removed afterwards.
			Assert.False(File.Exists(Path.ChangeExtension(target, ".mp3")));
			using (var file = TagLib.File.Create(target))
				Assert.Equal("Calm Wave Studio", file.Tag.Title);
			using (var reader = new WaveFileReader(target))
			{
				Assert.Equal(new WaveFormat(44100, 16, 2), reader.WaveFormat);
				Assert.InRange(reader.TotalTime.TotalSeconds, 1.9, 2.2);
			}
		}

		[Fact]
		public void TooFewArgumentsIsAUsageErrorAndAMissingMixFailsWithoutOutput()
		{
			string folder = NewFolder();
			// Four arguments give exit code 1, a usage error. A mix that does not exist gives exit
			// code 2 and must leave no target file.
			Assert.Equal(1, AppDomain.CurrentDomain.ExecuteAssembly(Exe, new[] { "fg", "mix.wav", "target.mp3", "name" }));
			string target = Path.Combine(folder, "program.mp3");
			Assert.Equal(2, AppDomain.CurrentDomain.ExecuteAssembly(Exe, new[] { "fg", Path.Combine(folder, "none.wav"), target, "n", "mp3" }));
			Assert.False(File.Exists(target));
		}
	}
}
