using System;
using System.IO;
using Evolution.IO;

namespace Evolution.Synthesis
{
	/// <summary>
	/// Combines two 16-bit stereo streams into one. With two streams, the first goes to the left
	/// channel and the second to the right, each channel carrying both tones of its stream. With a
	/// level, the two streams are mixed with that percentage for the first, as
	/// ArrayOps.AddByteArrays does. It ends when both streams have ended. Going back to the start
	/// rewinds the streams that can seek.
	/// </summary>
	public class DualFrequencyStream : ReadOnceStream
	{
		private readonly Stream first;
		private readonly Stream second;
		private readonly int level = -1;

		public DualFrequencyStream(Stream left, Stream right)
		{
			first = left;
			second = right;
		}

		/// <summary>
		/// A program put under a mask is played from its start, however much of it was read before.
		/// </summary>
		public DualFrequencyStream(Stream mask, Stream program, int maskVolume)
			: this(mask, program)
		{
			level = maskVolume;
			Rewind();
		}

		protected override int ReadNext(byte[] buffer, int offset, int count)
		{
			count -= count % 4;
			byte[] a = new byte[count], b = new byte[count];
			int read = Math.Max(ReadFully(first, a), ReadFully(second, b));
			read -= read % 4;
			if (level >= 0)
			{
				Buffer.BlockCopy(ArrayOps.AddByteArrays(a, b, level), 0, buffer, offset, read);
			}
			else
			{
				short[] x = Conversion.ToShortArray(a), y = Conversion.ToShortArray(b), mixed = new short[read / 2];
				for (int i = 0; i < mixed.Length; i += 2)
				{
					mixed[i] = (short)((x[i] + x[i + 1]) / 2);
					mixed[i + 1] = (short)((y[i] + y[i + 1]) / 2);
				}
				Buffer.BlockCopy(Conversion.FromShortArray(mixed), 0, buffer, offset, read);
			}
			return read;
		}

		private static int ReadFully(Stream stream, byte[] buffer)
		{
			int total = 0, read;
			while (total < buffer.Length && (read = stream.Read(buffer, total, buffer.Length - total)) > 0)
				total += read;
			return total;
		}

		public override bool CanSeek => true;

		protected override void Rewind()
		{
			Rewind(new[] { first, second });
		}

		public override long Length => Math.Max(first.Length, second.Length);

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				first.Dispose();
				second.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
