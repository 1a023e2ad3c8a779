using System;
using System.IO;

namespace Evolution.Device
{
	/// <summary>
	/// A track of the CD in a CDDrive, ripped as 44.1 kHz, 16-bit, stereo PCM.
	/// </summary>
	public class CDTrack
	{
		public delegate void PercentComplete(double percent);

		private const int SectorsPerRead = 13;
		private readonly CDDrive drive;
		private readonly uint start;
		private readonly uint sectors;

		internal CDTrack(CDDrive drive, int number, bool audio, uint start, uint sectors)
		{
			this.drive = drive;
			TrackNumber = number;
			IsAudio = audio;
			this.start = start;
			this.sectors = sectors;
		}

		public int TrackNumber { get; }
		public bool IsAudio { get; }
		public bool IsRipping { get; private set; }
		public bool IsRipped { get; private set; }
		public string RippedFileName { get; set; }
		public PercentComplete CompletionProgress { get; set; }

		/// <summary>
		/// The length of the track in bytes.
		/// </summary>
		public uint Length => sectors * CDDrive.SectorSize;

		/// <summary>
		/// Copies the track into the stream and closes it, reporting the share done as it goes.
		/// </summary>
		public void RipToStream(Stream stream)
		{
			IsRipping = true;
			byte[] buffer = new byte[SectorsPerRead * CDDrive.SectorSize];
			try
			{
				for (uint done = 0; done < sectors; done += SectorsPerRead)
				{
					int count = (int)Math.Min(SectorsPerRead, sectors - done);
					stream.Write(buffer, 0, drive.ReadSectors(start + done, count, buffer));
					CompletionProgress?.Invoke(100.0 * (done + count) / sectors);
				}
				IsRipped = true;
			}
			finally
			{
				IsRipping = false;
				stream.Close();
			}
		}

		public override string ToString()
		{
			TimeSpan time = TimeSpan.FromSeconds(sectors / 75.0);
			return string.Format("Track {0} ({1}:{2:00})", TrackNumber, (int)time.TotalMinutes, time.Seconds);
		}
	}
}
