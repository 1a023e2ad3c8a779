// Stand-in for the FTP client library of the FTP licence provider, which is not served, and for
// the FTP licence server it reaches, which cannot be had: it opens no connection, and the server
// always refuses the login, so no licence file is ever read or written.
using System;

namespace Licensing
{
	public class FTP
	{
		private string refusedHost;

		public void Connect(string host, string user, string pass)
		{
			refusedHost = host;
			throw new InvalidOperationException("The licence server refused the login of " + user + ".");
		}

		public void ChangeDir(string path) => throw NotConnected();
		public long GetFileSize(string file) => throw NotConnected();
		public void RemoveFile(string file) => throw NotConnected();
		public void OpenUpload(string localFile, string remoteFile) => throw NotConnected();
		public long DoUpload() => throw NotConnected();
		public void OpenDownload(string remoteFile) => throw NotConnected();
		public long DoDownload() => throw NotConnected();

		public void Disconnect()
		{
			refusedHost = null;
		}

		private Exception NotConnected()
		{
			return new InvalidOperationException(refusedHost == null ? "Not connected." : "The licence server at " + refusedHost + " refused the login.");
		}
	}
}
