using System;
using System.Collections.Generic;
using System.IO;

namespace Evolution.Synthesis
{
	/// <summary>
	/// A read-only stream that plays the streams given to AddStream one after another. Reading goes
	/// on from where it stopped, so a stream added later is read after the earlier ones.
	/// Disposing the chain disposes its streams.
	/// </summary>
	public class StreamChain : Stream
	{
		private readonly List<Stream> streams = new List<Stream>();
		private int current;
		private long position;

		public void AddStream(Stream stream)
		{
			streams.Add(stream);
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			int total = 0;
			while (total < count && current < streams.Count)
			{
				int read = streams[current].Read(buffer, offset + total, count - total);
				if (read <= 0)
					current++;
				else
					total += read;
			}
			position += total;
			return total;
		}

		public override long Length
		{
			get
			{
				long length = 0;
				foreach (Stream stream in streams)
					length += stream.Length;
				return length;
			}
		}

		public override long Position
		{
			get { return position; }
			set { throw new NotSupportedException("A stream chain is read once, from its start."); }
		}

		public override bool CanRead => true;
		public override bool CanSeek => false;
		public override bool CanWrite => false;

		public override void Flush()
		{
			throw new InvalidOperationException("A stream chain is read-only.");
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException("A stream chain is read once, from its start.");
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException("A stream chain is read-only.");
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException("A stream chain is read-only.");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (Stream stream in streams)
					stream.Dispose();
				streams.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
