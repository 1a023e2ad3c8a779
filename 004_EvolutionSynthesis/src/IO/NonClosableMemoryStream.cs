using System.IO;

namespace Evolution.IO
{
	/// <summary>
	/// A memory stream that keeps its data when it is closed or disposed: readers and writers that
	/// close the stream they were given leave the sample readable, rewound to its start.
	/// </summary>
	public class NonClosableMemoryStream : MemoryStream
	{
		public NonClosableMemoryStream() : base()
		{
		}

		public NonClosableMemoryStream(byte[] buffer) : base(buffer)
		{
		}

		protected override void Dispose(bool disposing)
		{
			Position = 0;
		}
	}
}
