using System;
using System.IO;
using System.Linq;
using Evolution.IO;
using Evolution.Synthesis;
using Evolution.Win32;
using NAudio.Wave;
using Xunit;

namespace VoiceAnalysis.Tests
{
	public class EvolutionStreamTests
	{
		static byte[] Frames(params short[] samples) => Conversion.FromShortArray(samples);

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
			Assert.Equal(8, chain.Length);
			Assert.Equal(Frames(1, 2, 3, 4), ReadAll(chain));

			var later = new MemoryStream(Frames(5, 6));
			chain.AddStream(later);
			Assert.Equal(Frames(5, 6), ReadAll(chain));
			chain.Seek(0, SeekOrigin.Begin);
			Assert.Equal(Frames(1, 2, 3, 4, 5, 6), ReadAll(chain));
			chain.Dispose();
			Assert.False(later.CanRead);
		}

		[Fact]
		public void DualStreamPutsEachStreamOnItsOwnChannelOrMixesTheWholeProgramAtTheLevel()
		{
			var dual = new DualFrequencyStream(new MemoryStream(Frames(100, 300, 1000, 3000)), new MemoryStream(Frames(-10, -30)));
			Assert.Equal(Frames(200, -20, 2000, 0), ReadAll(dual));

			var program = new StreamChain();
			program.AddStream(new MemoryStream(Frames(800, 800, 800, 800)));
			ReadAll(program);
			var mixed = new DualFrequencyStream(new MemoryStream(Frames(400, 400)), program, 75);
			Assert.Equal(Frames(500, 500, 200, 200), ReadAll(mixed));
		}

		[Fact]
		public void WritersProduceAWavWhoseHeaderIsKeptCurrentAndAnMp3OfThePcm()
		{
			byte[] pcm = new byte[44100 * 4 * 2];
			for (int i = 0; i < pcm.Length / 2; i++)
				BitConverter.GetBytes((short)(8000 * Math.Sin(i * 0.03))).CopyTo(pcm, i * 2);
			string folder = Path.Combine(Path.GetTempPath(), "va-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);

			var wav = new WaveWriter(File.Create(Path.Combine(folder, "a.wav")), MultiMediaInterface.WaveFormat.DefaultPlayFormat);
			wav.Write(pcm, 0, 1000);
			wav.Write(new ArraySegment<byte>(pcm, 1000, pcm.Length - 1000).ToArray());
			wav.Close();
			using (var reader = new WaveFileReader(Path.Combine(folder, "a.wav")))
			{
				Assert.Equal(new NAudio.Wave.WaveFormat(44100, 16, 2), reader.WaveFormat);
				Assert.Equal(pcm, ReadAll(reader));
			}

			var unclosed = new MemoryStream();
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
			Assert.False(new Mp3Header(Path.Combine(folder, "a.wav")).Valid);
		}
	}
}
