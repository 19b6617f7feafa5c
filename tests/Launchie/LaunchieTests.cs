/*
 * Calls the Launchie updater library directly against a local server listing two version steps,
 * 0.9 to 1.0 and 1.0 to 1.1. The 1.0_1.1 folder holds release notes and a patch zip. Make creates
 * a client for a given version that collects errors into the shared list and ignores progress. The
 * usual order is Check, then Download, then Extract, with each test asserting the files in
 * __patch/0 or the errors gathered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Launchie.HTTP;
using Xunit;

// Each test runs in its own empty folder, since the library works in the current directory (__patch, updater.jar).
[Collection("Launchie")]
public class LaunchieTests : IDisposable
{
	private readonly LocalServer server = new LocalServer();
	private readonly List<Exception> errors = new List<Exception>();
	private readonly string oldDir = Environment.CurrentDirectory;
	/// <summary>
	/// 2000 joined GUIDs make a 72,000-character text that the extracted level file must match
	/// exactly.
	/// </summary>
	private readonly string level = string.Concat(Enumerable.Range(0, 2000).Select(i => Guid.NewGuid()));

	public LaunchieTests()
	{
		Environment.CurrentDirectory = Directory.CreateTempSubdirectory("launchie").FullName;
		Launchie.Launchie.ConnectivityUrl = server.Url + "/";
		server.Add("/versions.txt", "0.9 1.0\n1.0 1.1\n");
		server.Add("/1.0_1.1/release_notes.txt", "Fixed things.");
		server.Files["/1.0_1.1/patch.zip"] = LocalServer.Zip(("data/level1.txt", level), ("readme.txt", "new"));
	}

	public void Dispose()
	{
		server.Dispose();
		string dir = Environment.CurrentDirectory;
		Environment.CurrentDirectory = oldDir;
		Directory.Delete(dir, true);
	}

	private Launchie.Launchie Make(string version)
	{
		Launchie.Launchie l = new Launchie.Launchie(server.Url, version);
		l.setOnError(errors.Add);
		l.setOnProgress(p => { });
		return l;
	}

	[Fact]
	public void CheckFindsTheUpdateForTheCurrentVersionOnly()
	{
		Launchie.Launchie l = Make("1.0");
		// Check returns 1 when a step starts at the current version and records its target; 1.1
		// has no step, so 0; with the server down ForceCheck returns -1 and reports one error.
		Assert.Equal(1, l.Check());
		Assert.Equal("1.1", l.getAvailableVersion());
		Assert.Equal(0, Make("1.1").Check());
		server.Dispose();
		Assert.Equal(-1, Make("1.0").ForceCheck());
		Assert.Single(errors);
	}

	[Fact]
	public void ReleaseNotesComeFromTheVersionFolder()
	{
		Launchie.Launchie l = Make("1.0");
		l.Check();
		Assert.Equal("Fixed things.", l.DownloadReleaseNotes());
	}

	[Fact]
	public void SizeIsTheContentLengthOfThePatch()
	{
		Launchie.Launchie l = Make("1.0");
		l.Check();
		// getSize must equal the zip's byte length, as served in Content-Length.
		Assert.Equal(server.Files["/1.0_1.1/patch.zip"].Length, l.getSize());
	}

	[Fact]
	public void DownloadStoresThePatchAndReportsProgress()
	{
		Launchie.Launchie l = Make("1.0");
		List<double> progress = new List<double>();
		bool done = false;
		l.Check();
		l.setOnProgress(progress.Add);
		l.setOnDone(() => done = true);
		l.Download();
		// Download finishes before returning: done is set, and progress rises in order over more
		// than two reports and ends at 100.
		Assert.True(done);
		Assert.Empty(errors);
		Assert.Equal(server.Files["/1.0_1.1/patch.zip"], File.ReadAllBytes("__patch/0/patch.zip"));
		Assert.True(progress.Count > 2);
		Assert.Equal(progress.OrderBy(p => p), progress);
		Assert.Equal(100, progress.Last());
	}

	[Fact]
	public void ExtractUnpacksThePatchAndRemovesTheArchive()
	{
		Launchie.Launchie l = Make("1.0");
		l.Check();
		l.Download();
		l.Extract();
		Assert.Empty(errors);
		Assert.Equal(level, File.ReadAllText("__patch/0/data/level1.txt"));
		Assert.Equal("new", File.ReadAllText("__patch/0/readme.txt"));
		// Entries keep their paths under __patch/0, and patch.zip is deleted once unpacked.
		Assert.False(File.Exists("__patch/0/patch.zip"));
	}

	// A caller that never sets a progress handler still downloads and extracts the patch without an error.
	[Fact]
	public void DownloadAndExtractWorkWithoutAProgressHandler()
	{
		Launchie.Launchie l = Make("1.0");
		// A null handler replaces the no-op one set by Make.
		l.setOnProgress(null);
		l.Check();
		l.Download();
		l.Extract();
		Assert.Empty(errors);
		Assert.Equal(level, File.ReadAllText("__patch/0/data/level1.txt"));
	}

	[Fact]
	public void ExtractRefusesAnEntryLeavingThePatchFolder()
	{
		// The entry ../../evil.txt points outside __patch/0; Extract must report a single
		// InvalidDataException and write nothing into the working folder.
		server.Files["/1.0_1.1/patch.zip"] = LocalServer.Zip(("../../evil.txt", "bad"));
		Launchie.Launchie l = Make("1.0");
		l.Check();
		l.Download();
		l.Extract();
		Assert.IsType<InvalidDataException>(Assert.Single(errors));
		Assert.False(File.Exists("evil.txt"));
	}

	[Fact]
	public void FinishWritesOutAndStartsTheUpdater()
	{
		Launchie.Launchie l = Make("1.0");
		bool done = false;
		l.setOnDone(() => done = true);
		// Finish needs no prior Check: it writes updater.jar (a zip, hence the PK bytes) and
		// starts it; the java process is found by the pid and 0 in its command line and killed.
		l.Finish();
		Assert.True(done);
		Assert.Empty(errors);
		Assert.Equal("PK", Encoding.ASCII.GetString(File.ReadAllBytes("updater.jar"), 0, 2));
		string me = " " + Environment.ProcessId + " 0";
		Process updater = Process.GetProcessesByName("java").Single(p => File.ReadAllText("/proc/" + p.Id + "/cmdline").Replace('\0', ' ').Contains(me));
		Assert.False(updater.HasExited);
		updater.Kill();
	}

	[Fact]
	public void HttpHeadersAreSentWithRequests()
	{
		Launchie.Launchie l = Make("1.0");
		l.AddHttpHeader("X-Game", "Dallatia");
		l.AddHttpHeader("X-Drop", "1");
		l.RemoveHttpHeader("X-Drop");
		l.Check();
		// The server stores header lines in lowercase, hence the lowercase match; removed and
		// cleaned headers must not reach later requests.
		Assert.Contains("x-game: dallatia", server.RequestHeaders);
		Assert.DoesNotContain(server.RequestHeaders, h => h.StartsWith("x-drop"));
		l.CleanHttpHeaders();
		server.RequestHeaders.Clear();
		l.ForceCheck();
		Assert.DoesNotContain(server.RequestHeaders, h => h.StartsWith("x-game"));
	}

	[Fact]
	public void RawRequestReadsHeadersAndBody()
	{
		Request req = new Request(server.Url + "/1.0_1.1/release_notes.txt");
		req.Headers = new System.Net.WebHeaderCollection { { "X-Raw", "yes" } };
		Response res = req.GetResponse();
		// release_notes.txt is 13 bytes ("Fixed things."), matching Content-Length.
		Assert.Equal("13", res.Headers["Content-Length"]);
		Assert.Equal("Fixed things.", new StreamReader(res.ResponseStream).ReadToEnd());
		req.Close();
		// The raw header is expected as "x-raw:yes", with no space after the colon.
		Assert.Contains("x-raw:yes", server.RequestHeaders);
	}
}
