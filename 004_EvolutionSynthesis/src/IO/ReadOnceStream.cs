using System;
using System.IO;

namespace Evolution.IO
{
	/// <summary>
	/// The common part of the generated streams: they are read once, from their start, and
	/// refuse seeking and writing.
	/// </summary>
	public abstract class ReadOnceStream : Stream
	{
		private long position;

		/// <summary>
		/// Reads the next bytes; Read counts them into Position.
		/// </summary>
		protected abstract int ReadNext(byte[] buffer, int offset, int count);

		public override int Read(byte[] buffer, int offset, int count)
		{
			int read = ReadNext(buffer, offset, count);
			position += read;
			return read;
		}

		public override long Position
		{
			get { return position; }
			set { throw new NotSupportedException("This stream is read once, from its start."); }
		}

		public override bool CanRead => true;
		public override bool CanSeek => false;
		public override bool CanWrite => false;

		public override void Flush()
		{
			throw new InvalidOperationException("This stream is read-only.");
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException("This stream is read once, from its start.");
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException("This stream is read-only.");
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException("This stream is read-only.");
		}
	}
}
