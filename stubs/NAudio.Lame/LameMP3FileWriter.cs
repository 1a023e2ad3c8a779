// Stand-in for NAudio.Lame, which is not served here: LameMP3FileWriter is a write-only stream that
// encodes the PCM written to it (16-bit integer or 32-bit IEEE float, mono or stereo) into an MP3
// file with the system's LAME library (libmp3lame.so.0, Debian's libmp3lame0).
using System;
using System.IO;
using System.Runtime.InteropServices;
using NAudio.Wave;

namespace NAudio.Lame
{
	public class LameMP3FileWriter : Stream
	{
		/// <summary>
		/// The system's libmp3lame is loaded by name here. NAudio.Lame itself ships and loads its
		/// own LAME DLLs for Windows.
		/// </summary>
		const string Lame = "libmp3lame.so.0";

		[DllImport(Lame)] static extern IntPtr lame_init();
		[DllImport(Lame)] static extern int lame_set_in_samplerate(IntPtr gfp, int rate);
		[DllImport(Lame)] static extern int lame_set_num_channels(IntPtr gfp, int channels);
		[DllImport(Lame)] static extern int lame_set_brate(IntPtr gfp, int kbps);
		[DllImport(Lame)] static extern int lame_init_params(IntPtr gfp);
		[DllImport(Lame)] static extern int lame_encode_buffer_ieee_float(IntPtr gfp, float[] left, float[] right, int samples, byte[] mp3, int size);
		[DllImport(Lame)] static extern int lame_encode_flush(IntPtr gfp, byte[] mp3, int size);
		[DllImport(Lame)] static extern int lame_close(IntPtr gfp);

		readonly Stream output;
		readonly WaveFormat format;
		readonly int bytesPerSample;
		IntPtr lame;
		byte[] pending = new byte[0];

		public LameMP3FileWriter(string outFileName, WaveFormat format, int bitRate)
			: this(File.Create(outFileName), format, bitRate)
		{
		}

		public LameMP3FileWriter(Stream output, WaveFormat format, int bitRate)
		{
			bool pcm16 = format.Encoding == WaveFormatEncoding.Pcm && format.BitsPerSample == 16;
			bool float32 = format.Encoding == WaveFormatEncoding.IeeeFloat && format.BitsPerSample == 32;
			if ((!pcm16 && !float32) || format.Channels < 1 || format.Channels > 2)
				throw new ArgumentException("Only 16-bit PCM or 32-bit float, mono or stereo, can be encoded.", nameof(format));
			this.output = output;
			this.format = format;
			bytesPerSample = format.BitsPerSample / 8;
			lame = lame_init();
			lame_set_in_samplerate(lame, format.SampleRate);
			lame_set_num_channels(lame, format.Channels);
			lame_set_brate(lame, bitRate);
			if (lame_init_params(lame) < 0)
				throw new ArgumentException("LAME refused the format.", nameof(format));
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			byte[] data = new byte[pending.Length + count];
			Buffer.BlockCopy(pending, 0, data, 0, pending.Length);
			Buffer.BlockCopy(buffer, offset, data, pending.Length, count);
			int frames = data.Length / format.BlockAlign;
			pending = new byte[data.Length - frames * format.BlockAlign];
			Buffer.BlockCopy(data, frames * format.BlockAlign, pending, 0, pending.Length);
			if (frames == 0)
				return;

			float[] left = new float[frames], right = new float[frames];
			for (int i = 0; i < frames; i++)
			{
				int at = i * format.BlockAlign;
				left[i] = Sample(data, at);
				right[i] = format.Channels == 2 ? Sample(data, at + bytesPerSample) : left[i];
			}
			byte[] mp3 = new byte[frames * 5 / 4 + 7200];
			int written = lame_encode_buffer_ieee_float(lame, left, right, frames, mp3, mp3.Length);
			if (written < 0)
				throw new IOException("MP3 encoding failed (" + written + ").");
			output.Write(mp3, 0, written);
		}

		float Sample(byte[] data, int at)
		{
			return bytesPerSample == 2 ? BitConverter.ToInt16(data, at) / 32768f : BitConverter.ToSingle(data, at);
		}

		public override void Flush()
		{
			output.Flush();
		}

		protected override void Dispose(bool disposing)
		{
			if (lame != IntPtr.Zero)
			{
				byte[] mp3 = new byte[7200];
				int written = lame_encode_flush(lame, mp3, mp3.Length);
				if (written > 0)
					output.Write(mp3, 0, written);
				lame_close(lame);
				lame = IntPtr.Zero;
				if (disposing)
					output.Dispose();
			}
			base.Dispose(disposing);
		}

		public override bool CanRead => false;
		public override bool CanSeek => false;
		public override bool CanWrite => true;
		public override long Length => throw new NotSupportedException();
		public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
		public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
		public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
		public override void SetLength(long value) => throw new NotSupportedException();
	}
}
