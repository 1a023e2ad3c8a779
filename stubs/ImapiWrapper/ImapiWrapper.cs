// Stand-in for ImapiWrapper, the .NET wrapper of the Windows CD recording service (IMAPI), which
// is not served here. It has one recorder holding a blank recordable CD. A burn takes the audio
// track handed to RedbookDiscMaster (Red Book audio: 44.1 kHz, 16-bit, stereo PCM) and writes it
// as Disc<N>.wav into the folder named by the environment variable VA_BURN_DIR (the temporary
// folder when unset), raising PreparingBurn, AddProgress, TrackProgress, ClosingDisc and
// BurnComplete in that order.
using System;
using System.Collections.Generic;
using System.IO;

namespace ImapiWrapper
{
	public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);
	public delegate void EstimatedTimeOperationEventHandler(object sender, EstimatedTimeOperationEventArgs args);
	public delegate void CompletionStatusEventHandler(object sender, CompletionStatusEventArgs args);

	public class ProgressEventArgs : EventArgs
	{
		public ProgressEventArgs(int completed, int total)
		{
			Completed = completed;
			Total = total;
		}

		public int Completed { get; }
		public int Total { get; }
	}

	public class EstimatedTimeOperationEventArgs : EventArgs
	{
	}

	public class CompletionStatusEventArgs : EventArgs
	{
	}

	[Flags]
	public enum MediaCapabilities
	{
		CD_Recordable = 1,
		Blank = 2
	}

	public class MediaDetails
	{
		/// <summary>
		/// Every disc is reported as blank and recordable, whatever the drive holds. The real
		/// wrapper asks the drive about its media.
		/// </summary>
		public MediaCapabilities MediaFlags { get; } = MediaCapabilities.CD_Recordable | MediaCapabilities.Blank;
	}

	public class DiscRecorder
	{
		bool open;

		public string DriveLetter => "R:";
		public string Vendor => "Stand-in";
		public string Product => "CD Recorder";
		public string Revision => "1.0";

		public void OpenExclusive()
		{
			if (open)
				throw new InvalidOperationException("The recorder is already open.");
			open = true;
		}

		public void CloseExclusive()
		{
			open = false;
		}

		public MediaDetails GetMediaDetails()
		{
			if (!open)
				throw new InvalidOperationException("The recorder is not open.");
			return new MediaDetails();
		}
	}

	public class DiscRecorders
	{
		/// <summary>
		/// One fixed recorder is always listed, whereas the real wrapper lists the recorders the
		/// system has.
		/// </summary>
		readonly List<DiscRecorder> recorders = new List<DiscRecorder> { new DiscRecorder() };

		public int Count => recorders.Count;
		public DiscRecorder this[int index] => recorders[index];
		public DiscRecorder ActiveDiscRecorder { get; set; }
	}

	public class RedbookDiscMaster
	{
		internal readonly List<Stream> Tracks = new List<Stream>();

		public void AddAudioTrackFromStream(Stream stream)
		{
			Tracks.Add(stream);
		}
	}

	public class DiscMaster : IDisposable
	{
		const int SectorSize = 2352;
		readonly RedbookDiscMaster redbook = new RedbookDiscMaster();

		public event EstimatedTimeOperationEventHandler PreparingBurn;
		public event ProgressEventHandler AddProgress;
		public event ProgressEventHandler TrackProgress;
		public event EstimatedTimeOperationEventHandler ClosingDisc;
		public event CompletionStatusEventHandler BurnComplete;

		public DiscRecorders DiscRecorders { get; } = new DiscRecorders();

		public RedbookDiscMaster RedbookDiscMaster() => redbook;

		public void ClearFormatContent()
		{
			redbook.Tracks.Clear();
		}

		/// <summary>
		/// ejectAfterBurn is ignored here, so nothing is ejected, whereas the real wrapper ejects
		/// the disc when it is true.
		/// </summary>
		public void RecordDisc(bool simulate, bool ejectAfterBurn)
		{
			if (DiscRecorders.ActiveDiscRecorder == null)
				throw new InvalidOperationException("No active recorder.");
			PreparingBurn?.Invoke(this, new EstimatedTimeOperationEventArgs());

			var staged = new MemoryStream();
			var sector = new byte[SectorSize];
			foreach (Stream track in redbook.Tracks)
			{
				int total = (int)Math.Max(1, (track.Length - track.Position + SectorSize - 1) / SectorSize);
				int read, done = 0;
				while ((read = track.Read(sector, 0, SectorSize)) > 0)
				{
					staged.Write(sector, 0, read);
					AddProgress?.Invoke(this, new ProgressEventArgs(++done, total));
				}
			}

			string folder = Environment.GetEnvironmentVariable("VA_BURN_DIR") ?? Path.GetTempPath();
			Directory.CreateDirectory(folder);
			int n = 1;
			while (File.Exists(Path.Combine(folder, "Disc" + n + ".wav")))
				n++;
			Stream disc = simulate ? Stream.Null : File.Create(Path.Combine(folder, "Disc" + n + ".wav"));
			using (var writer = new BinaryWriter(disc))
			{
				int length = (int)staged.Length;
				writer.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
				writer.Write(36 + length);
				writer.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
				writer.Write(16);
				writer.Write((short)1);
				writer.Write((short)2);
				writer.Write(44100);
				writer.Write(44100 * 4);
				writer.Write((short)4);
				writer.Write((short)16);
				writer.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
				writer.Write(length);
				int sectors = Math.Max(1, (length + SectorSize - 1) / SectorSize);
				for (int i = 0; i < sectors; i++)
				{
					int count = Math.Min(SectorSize, length - i * SectorSize);
					writer.Write(staged.GetBuffer(), i * SectorSize, Math.Max(0, count));
					TrackProgress?.Invoke(this, new ProgressEventArgs(i + 1, sectors));
				}
			}

			ClosingDisc?.Invoke(this, new EstimatedTimeOperationEventArgs());
			BurnComplete?.Invoke(this, new CompletionStatusEventArgs());
		}

		public void Dispose()
		{
			ClearFormatContent();
		}
	}
}
