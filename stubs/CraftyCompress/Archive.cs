// Stand-in for the CraftyCompress archive library (SharpCompress shape): opens zip files through System.IO.Compression.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using CraftyCompress.Archive.Zip;

namespace CraftyCompress.Archive
{
	public static class ArchiveFactory
	{
		public static object Open (string path)
		{
			return new Zip.ZipArchive (ZipFile.OpenRead (path));
		}
	}
}

namespace CraftyCompress.Archive.Zip
{
	public class ZipArchive : System.IDisposable
	{
		private System.IO.Compression.ZipArchive zip;

		internal ZipArchive (System.IO.Compression.ZipArchive zip)
		{
			this.zip = zip;
		}

		public IEnumerable<ZipArchiveEntry> Entries
		{
			get { return zip.Entries.Select (e => new ZipArchiveEntry (e)).ToList (); }
		}

		public void Dispose ()
		{
			zip.Dispose ();
		}
	}

	public class ZipArchiveEntry
	{
		private System.IO.Compression.ZipArchiveEntry entry;

		internal ZipArchiveEntry (System.IO.Compression.ZipArchiveEntry entry)
		{
			this.entry = entry;
		}

		public string FilePath { get { return entry.FullName; } }

		public bool IsDirectory { get { return entry.FullName.EndsWith ("/") || entry.FullName.EndsWith ("\\"); } }

		public long Size { get { return entry.Length; } }

		public Stream OpenEntryStream ()
		{
			return entry.Open ();
		}
	}
}
