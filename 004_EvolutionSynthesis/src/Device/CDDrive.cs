using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Evolution.Device
{
	/// <summary>
	/// A CD-ROM drive holding an audio CD, read through the Windows CD-ROM device calls.
	/// </summary>
	public class CDDrive
	{
		internal const int SectorSize = 2352;
		const uint GenericRead = 0x80000000, ShareRead = 1, OpenExisting = 3;
		const uint IoctlCdromReadToc = 0x00024000, IoctlCdromRawRead = 0x0002403E;

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern SafeFileHandle CreateFile(string name, uint access, uint share, IntPtr security, uint creation, uint flags, IntPtr template);

		[DllImport("kernel32.dll", SetLastError = true)]
		static extern bool DeviceIoControl(SafeFileHandle device, uint code, byte[] input, int inputSize, byte[] output, int outputSize, out int returned, IntPtr overlapped);

		private readonly char letter;

		private CDDrive(char letter)
		{
			this.letter = letter;
		}

		/// <summary>
		/// The drives whose disc has a table of contents that can be read.
		/// </summary>
		public static CDDrive[] Drives()
		{
			var drives = new List<CDDrive>();
			foreach (DriveInfo info in DriveInfo.GetDrives())
			{
				if (info.DriveType != DriveType.CDRom || info.Name.Length < 2 || info.Name[1] != ':')
					continue;
				var drive = new CDDrive(info.Name[0]);
				try
				{
					drive.Tracks = drive.ReadTracks();
					drives.Add(drive);
				}
				catch (Exception)
				{
					// No disc, or no table of contents: the drive is not listed.
				}
			}
			return drives.ToArray();
		}

		public CDTrack[] Tracks { get; private set; }

		private SafeFileHandle Open()
		{
			SafeFileHandle handle = CreateFile("\\\\.\\" + letter + ":", GenericRead, ShareRead, IntPtr.Zero, OpenExisting, 0, IntPtr.Zero);
			if (handle.IsInvalid)
				throw new IOException("Drive " + letter + ": cannot be opened.", Marshal.GetLastWin32Error());
			return handle;
		}

		/// <summary>
		/// Reads the table of contents: 4 header bytes, then 8 bytes a track, each with its
		/// control flags, number and start address as minutes, seconds and frames.
		/// </summary>
		private CDTrack[] ReadTracks()
		{
			byte[] toc = new byte[804];
			using (SafeFileHandle device = Open())
			{
				if (!DeviceIoControl(device, IoctlCdromReadToc, null, 0, toc, toc.Length, out int returned, IntPtr.Zero))
					throw new IOException("The table of contents cannot be read.", Marshal.GetLastWin32Error());
			}
			int count = toc[3] - toc[2] + 1;
			var tracks = new CDTrack[count];
			for (int i = 0; i < count; i++)
			{
				int entry = 4 + i * 8;
				uint start = Address(toc, entry), end = Address(toc, entry + 8);
				tracks[i] = new CDTrack(this, toc[entry + 2], (toc[entry + 1] & 4) == 0, start, end - start);
			}
			return tracks;
		}

		private static uint Address(byte[] toc, int entry)
		{
			return (uint)((toc[entry + 5] * 60 + toc[entry + 6]) * 75 + toc[entry + 7] - 150);
		}

		/// <summary>
		/// Reads raw audio sectors (CDDA) starting at the given sector.
		/// </summary>
		internal int ReadSectors(uint sector, int count, byte[] buffer)
		{
			byte[] request = new byte[16];
			BitConverter.GetBytes((long)sector * 2048).CopyTo(request, 0);
			BitConverter.GetBytes(count).CopyTo(request, 8);
			BitConverter.GetBytes(2).CopyTo(request, 12);
			using (SafeFileHandle device = Open())
			{
				if (!DeviceIoControl(device, IoctlCdromRawRead, request, request.Length, buffer, count * SectorSize, out int returned, IntPtr.Zero))
					throw new IOException("Sector " + sector + " cannot be read.", Marshal.GetLastWin32Error());
				return returned;
			}
		}

		public override string ToString()
		{
			return letter + ":";
		}
	}
}
