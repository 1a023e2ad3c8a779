using System;
using System.Collections.Generic;
using System.IO;
using Evolution.IO;

namespace Evolution.Synthesis
{
	/// <summary>
	/// A read-only stream that plays the streams given to AddStream one after another. Reading goes
	/// on from where it stopped, so a stream added later is read after the earlier ones. Going
	/// back to the start rewinds the streams that can seek, so the whole chain plays again.
	/// Disposing the chain disposes its streams.
	/// </summary>
	public class StreamChain : ReadOnceStream
	{
		private readonly List<Stream> streams = new List<Stream>();
		private int current;

		public void AddStream(Stream stream)
		{
			streams.Add(stream);
		}

		protected override int ReadNext(byte[] buffer, int offset, int count)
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
			return total;
		}

		public override bool CanSeek => true;

		protected override void Rewind()
		{
			Rewind(streams);
			current = 0;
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
