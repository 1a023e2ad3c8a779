using System;
using System.Collections.Generic;
using System.IO;

namespace Evolution.IO
{
	/// <summary>
	/// The common part of the generated streams: they are read from their start and refuse
	/// writing. Seeking is refused, except back to the start by a stream that can rewind.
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

		/// <summary>
		/// Starts the stream again from its first byte; a stream that overrides it also reports
		/// CanSeek.
		/// </summary>
		protected virtual void Rewind()
		{
			throw new NotSupportedException("This stream is read once, from its start.");
		}

		/// <summary>
		/// Rewinds the streams that can seek; the others are left where they are.
		/// </summary>
		protected static void Rewind(IEnumerable<Stream> streams)
		{
			foreach (Stream stream in streams)
				if (stream.CanSeek)
					stream.Seek(0, SeekOrigin.Begin);
		}

		public override long Position
		{
			get { return position; }
			set { Seek(value, SeekOrigin.Begin); }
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
			if (offset != 0 || origin != SeekOrigin.Begin)
				throw new NotSupportedException("This stream only goes back to its start.");
			Rewind();
			position = 0;
			return 0;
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
