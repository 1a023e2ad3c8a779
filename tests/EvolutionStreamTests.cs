/*
 * Exercises the audio stream building blocks directly on in-memory data: a chain of streams, a
 * two-input channel stream, a generated tone, the waveform generators, and the WAV and MP3
 * writers, which are checked by reading their output back with NAudio. Frames turns 16-bit samples
 * into bytes, and ReadAll drains whichever stream is under test into one array. Each test builds
 * its own objects, so the tests share no state.
 */
using System;
using System.IO;
using System.Linq;
using Evolution.IO;
using Evolution.Synthesis;
using Evolution.Win32;
using NAudio.Wave;
using VoiceAnalyzerApplication.Frameworks;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class EvolutionStreamTests
	{
		/// <summary>
		/// Two bytes per sample, so Frames(1, 2) is four bytes; the expected arrays are built the
		/// same way as the inputs.
		/// </summary>
		static byte[] Frames(params short[] samples) => Conversion.FromShortArray(samples);

		/// <summary>
		/// Copies from the stream's current position to its end, so a second call on the same
		/// stream returns only what came after the first.
		/// </summary>
		static byte[] ReadAll(Stream stream)
		{
			var all = new MemoryStream();
			stream.CopyTo(all);
			return all.ToArray();
		}

		[Fact]
		public void ChainReadsItsStreamsInTurnGoesOnWithStreamsAddedLaterAndRewinds()
		{
			var chain = new StreamChain();
			chain.AddStream(new MemoryStream(Frames(1, 2)));
			chain.AddStream(new MemoryStream(Frames(3, 4)));
			// Length is the sum of the chained streams: two streams of two samples each give 2 * 2
			// * 2 = 8 bytes.
			Assert.Equal(8, chain.Length);
			Assert.Equal(Frames(1, 2, 3, 4), ReadAll(chain));

			var later = new MemoryStream(Frames(5, 6));
			chain.AddStream(later);
			// The chain now stands at the end of its first two streams, so reading again yields
			// only the stream added afterwards.
			Assert.Equal(Frames(5, 6), ReadAll(chain));
			chain.Seek(0, SeekOrigin.Begin);
			Assert.Equal(Frames(1, 2, 3, 4, 5, 6), ReadAll(chain));
			chain.Dispose();
			// Disposing the chain closes every stream it holds, including one that was added after
			// reading began.
			Assert.False(later.CanRead);
		}

		[Fact]
		public void DualStreamPutsEachStreamOnItsOwnChannelOrMixesTheWholeProgramAtTheLevel()
		{
			var dual = new DualFrequencyStream(new MemoryStream(Frames(100, 300, 1000, 3000)), new MemoryStream(Frames(-10, -30)));
			// Each input's sample pairs are averaged onto its own channel: (100 + 300) / 2 = 200
			// and (-10 + -30) / 2 = -20. The second input then runs out, so its channel reads 0
			// beside 2000.
			Assert.Equal(Frames(200, -20, 2000, 0), ReadAll(dual));

			var program = new StreamChain();
			program.AddStream(new MemoryStream(Frames(800, 800, 800, 800)));
			// The program chain is read to its end before mixing, yet all four of its samples
			// still appear in the mix.
			ReadAll(program);
			var mixed = new DualFrequencyStream(new MemoryStream(Frames(400, 400)), program, 75);
			// At level 75 the first input counts 75% and the program 25%: 400 * 0.75 + 800 * 0.25
			// = 500. Once the two-sample input is spent, only 800 * 0.25 = 200 remains.
			Assert.Equal(Frames(500, 500, 200, 200), ReadAll(mixed));
		}

		[Fact]
		public void AToneGivesAllItsSamplesWhereTheyAreAskedForAndPlaysAgainAfterAReset()
		{
			var tone = new FrequencyAudioStream(1000, FrequencyGenerator.Waveform.Sine, 441, FrequencyGenerator.Waveform.Sine, 441, 0, 0);
			var whole = new byte[8000];
			// Read returns the bytes it actually filled: 4000 of the 8000 offered, then 0 once the
			// tone is exhausted.
			Assert.Equal(4000, tone.Read(whole, 0, whole.Length));
			Assert.Equal(0, tone.Read(whole, 0, whole.Length));

			// Reset starts the tone over. Reading into the second half of the buffer must leave
			// the first half zero and reproduce the first 4000 bytes exactly.
			tone.Reset();
			var again = new byte[8000];
			Assert.Equal(4000, tone.Read(again, 4000, 4000));
			Assert.Equal(new byte[4000], again.Take(4000));
			Assert.Equal(whole.Take(4000), again.Skip(4000));
			// Keeps the equality above from passing on silence alone.
			Assert.Contains(again, b => b != 0);
		}

		[Fact]
		public void SawtoothAndTriangleRunAtTheirFrequency()
		{
			foreach (var wave in new[] { FrequencyGenerator.Waveform.Sawtooth, FrequencyGenerator.Waveform.Triangle })
			{
				// 441 Hz at 44.1 kHz: a period of 100 samples.
				var generator = new FrequencyGenerator(wave, 441);
				double[] values = Enumerable.Range(0, 1000).Select(n => generator.GetValue(n)).ToArray();
				// Counts upward zero crossings. At a 100-sample period, 1000 samples give about
				// ten, and 9 allows for the point in the cycle where the wave starts.
				int rising = Enumerable.Range(1, 999).Count(n => values[n - 1] < 0 && values[n] >= 0);
				Assert.InRange(rising, 9, 10);
			}
		}

		[Fact]
		public void WritersProduceAWavWhoseHeaderIsKeptCurrentAndAnMp3OfThePcm()
		{
			// 44100 frames a second, times 4 bytes per 16-bit stereo frame, times 2 gives 352800
			// bytes, two seconds of audio, which is why the MP3 later reports 0:02.
			byte[] pcm = new byte[44100 * 4 * 2];
			for (int i = 0; i < pcm.Length / 2; i++)
				BitConverter.GetBytes((short)(8000 * Math.Sin(i * 0.03))).CopyTo(pcm, i * 2);
			string folder = Path.Combine(Path.GetTempPath(), "va-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);

			var wav = new WaveWriter(File.Create(Path.Combine(folder, "a.wav")), MultiMediaInterface.WaveFormat.DefaultPlayFormat);
			// Writing in two unequal parts checks that successive writes append to one data chunk.
			wav.Write(pcm, 0, 1000);
			wav.Write(new ArraySegment<byte>(pcm, 1000, pcm.Length - 1000).ToArray());
			wav.Close();
			using (var reader = new WaveFileReader(Path.Combine(folder, "a.wav")))
			{
				Assert.Equal(new NAudio.Wave.WaveFormat(44100, 16, 2), reader.WaveFormat);
				Assert.Equal(pcm, ReadAll(reader));
			}

			var unclosed = new MemoryStream();
			// The writer is never closed, yet the header read back already gives a data length of
			// 4000, so every write keeps the header current.
			new WaveWriter(unclosed, MultiMediaInterface.WaveFormat.DefaultPlayFormat).Write(pcm, 0, 4000);
			using (var reader = new WaveFileReader(new MemoryStream(unclosed.ToArray())))
				Assert.Equal(4000, reader.Length);

			var mp3 = new Mp3Writer(File.Create(Path.Combine(folder, "a.mp3")), MultiMediaInterface.WaveFormat.DefaultPlayFormat);
			mp3.Write(pcm);
			mp3.Close();
			var header = new Mp3Header(Path.Combine(folder, "a.mp3"));
			Assert.True(header.Valid);
			Assert.Equal("0:02", header.FormattedLength);
			using (var decoded = new Mp3Stream(Path.Combine(folder, "a.mp3")))
				Assert.InRange(ReadAll(decoded).Length, pcm.Length, pcm.Length + 44100);
			// The MP3 header reader rejects the WAV file written above.
			Assert.False(new Mp3Header(Path.Combine(folder, "a.wav")).Valid);
		}
	}
}
