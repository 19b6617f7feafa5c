/*
 * Drives a self-update cycle. It looks up the next version in a versions.txt list on a server,
 * fetches the size and release notes from the currentVersion_availableVersion folder, downloads
 * patch.zip into a numbered subfolder of a hidden patch folder, and unpacks it there. Finally it
 * writes out and launches a bundled updater helper for the current platform. Each public step runs
 * either inline or on a new thread, and reports through one-shot done, progress, timeout and error
 * handlers. Steps share state through fields, so Check must set availableVersion before the notes,
 * size and package URLs mean anything, and Download must succeed before Extract does anything.
 */
using System;
using System.Threading;
using System.IO;
using System.Net;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Reflection;

using SharpCompress.Archives;
using SharpCompress.Archives.Zip;
using Launchie.Exceptions;
using Launchie.HTTP;

namespace Launchie
{
	public sealed partial class Launchie
	{
		/// <summary>
		/// Working folder for downloaded packages; it is wiped on construction and each download
		/// gets its own numbered subfolder inside it.
		/// </summary>
		private const string PATCH_FOLDER = "__patch";
		/// <summary>
		/// Exceptions are appended to this file only in debug mode.
		/// </summary>
		private const string ERROR_LOG = "crafty_error.txt";

		private string baseUrl = null;
		private string currentVersion = null;
		private string availableVersion = null;
		private string releaseNotes = null;
		/// <summary>
		/// Path separator chosen in the constructor, "/" when unix() is true and "\\" otherwise; it
		/// is used both for local paths and when building package URLs.
		/// </summary>
		private string sep = null;
		/// <summary>
		/// Path of the running executable, captured in the constructor and passed to the updater
		/// helper by doFinish.
		/// </summary>
		private string exePath = null;
		/// <summary>
		/// Update status: -1 means not checked yet or the last check failed, 0 means no update for
		/// currentVersion, and 1 means availableVersion holds the next version.
		/// </summary>
		private int available = -1;
		/// <summary>
		/// Request timeout in milliseconds applied to every request; -1 means no limit.
		/// </summary>
		private int timeout = -1;
		/// <summary>
		/// Java status set by findPatcher: -2 means no usable java executable was found, -1 means
		/// its reported version sorts below 1.7, and 0 means usable or not needed.
		/// </summary>
		private int javaAvailable = -2;
		/// <summary>
		/// Result of the checkWebRequest probe: 0 untested, -1 WebRequest works, and 1 WebRequest
		/// threw NotSupportedException so the Request class is used instead.
		/// </summary>
		private int mono = 0;
		/// <summary>
		/// Percentage of the running download or extraction, reset to 0 after each one finishes.
		/// </summary>
		private double progress = 0;
		/// <summary>
		/// Package size in bytes taken from Content-Length; -1.0 means unknown or not yet fetched.
		/// </summary>
		private double downloadSize = -1.0;
		/// <summary>
		/// Set once a package has been fully saved; doExtract does nothing until then.
		/// </summary>
		private bool patchAvailable = false;
		/// <summary>
		/// Keeps doExtract from running twice; only setCurrentVersion clears it.
		/// </summary>
		private bool extracting = false;
		private bool debug = false;
		/// <summary>
		/// When true on Windows, the updater helper is started with the "runas" verb, and the flag
		/// is also passed to it as an argument.
		/// </summary>
		private bool admin = false;

		private OnProgress onProgress = null;
		private OnDone onDone = null;
		private OnTimeout onTimeout = null;
		private OnError onError = null;
		/// <summary>
		/// Headers shared by every request this instance makes; the same collection object is
		/// assigned to each request.
		/// </summary>
		private WebHeaderCollection http;

		/* Sets a handler to be called periodically to signal the amount of progress while downloading updates or extracting
		 * the update package. */
		public void setOnProgress (OnProgress handler)
		{
			onProgress = handler;
		}
		
		/* Sets a handler to be called after every time-consuming operation succeeds. */
		public void setOnDone (OnDone handler)
		{
			onDone = handler;
		}
		
		/* Sets a handler to be called when a connection timed out. */
		public void setOnTimeout (OnTimeout handler)
		{
			onTimeout = handler;
		}

		/* Sets a handler to be called when any error occurs. */
		public void setOnError (OnError handler)
		{
			onError = handler;
			
			// The constructor runs findPatcher before any handler can be set, so a missing or too
			// old Java is reported here, by calling the new error handler at once as it is
			// attached.
			if (javaAvailable == -2)
			{
				onError (new MissingJavaException ());
			}
			else if (javaAvailable == -1)
			{
				onError (new InsufficientJavaVersionException ());
			}
		}

		/* Sets a new timeout value for downloading updates. */
		public int Timeout
		{
			get
			{
				return timeout;
			}
			
			set
			{
				// Values below -1 are clamped to -1, which WebRequest treats as an infinite
				// timeout; e.g. setting -5 stores -1, while setting 3000 stores 3000.
				timeout = Math.Max (-1, value);
			}
		}

		/* Returns the amount of the update process that has been completed as a percentage. */		
		public double getProgress ()
		{
			return progress;
		}

		/* Sets a new version for the current version. */
		public void setCurrentVersion (string current_version)
		{
			currentVersion = current_version;
			// Clearing the flag lets doExtract run again for the next version's package.
			extracting = false;
		}

		/* Returns the size of the update package in bytes. */
		public double getSize ()
		{
			// A size of -1.0 means none has been fetched, so this triggers a blocking fetch; if
			// that fetch fails, -1.0 is still returned.
			if (downloadSize == -1.0)
			{
				DownloadSize ();
			}
		
			return downloadSize;
		}
		
		/* Returns the version number of the latest available update. */
		public string getAvailableVersion ()
		{
			return availableVersion;
		}
		
		/* Returns the release notes of the latest available update. */
		public string getReleaseNotes ()
		{
			return releaseNotes;
		}

		/// <summary>
		/// Removes what an earlier run left behind: the whole patch folder, plus the updater helper
		/// that doFinish writes for this platform (an app bundle on macOS, updater.jar on other
		/// Unix systems, updater.exe elsewhere).
		/// </summary>
		private void cleanPatch ()
		{
			DirectoryInfo info = new DirectoryInfo (PATCH_FOLDER);
		
			if (info.Exists)
			{
				info.Delete (true);
				
				// Deletion can lag behind the call, so this spins, refreshing the cached state,
				// until the folder is reported gone before anything recreates it.
				while (info.Exists)
				{
					info.Refresh ();
				}
			}
			
			if (unix ())
			{
				if (isDarwin ())
				{
					// Directory.Delete throws when the folder is missing, so existence is checked
					// first; File.Delete below needs no such check because it does nothing for a
					// missing file.
					if (Directory.Exists ("updater.app"))
					{
						Directory.Delete ("updater.app", true);
					}
				}
				else
				{
					File.Delete ("updater.jar");
				}
			}
			else
			{
				File.Delete ("updater.exe");
			}
		}
		
		/// <summary>
		/// Rebuilds the macOS updater app bundle in the working directory from resources embedded
		/// in this assembly, creating the folder tree first so every OpenWrite has a parent.
		/// </summary>
		private void initializeUpdater ()
		{
			System.IO.Directory.CreateDirectory ("updater.app/Contents/Resources/Base.lproj");
			System.IO.Directory.CreateDirectory ("updater.app/Contents/Resources/en.lproj");
			System.IO.Directory.CreateDirectory ("updater.app/Contents/MacOS");
			
			string backup = "updater.app/Contents/MacOS/updater";

			// Each resource is copied into its bundle file and both streams are closed before the
			// next file is opened; the executable comes first so it is written and closed before
			// chmod marks it executable.
			FileStream outStream = System.IO.File.OpenWrite (backup);
			Stream inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater.app_updater");
			
			copyStream (inStream, outStream);

			outStream.Close ();
			inStream.Close ();

			// set +x permission
			
			ProcessStartInfo info = new ProcessStartInfo ();

			info.WorkingDirectory = Environment.CurrentDirectory;
			info.Arguments = "+x " + backup;
			info.UseShellExecute = false;
			info.FileName = "/bin/chmod";

			// Waits for chmod so the executable bit is set before doFinish launches the bundle.
			Process.Start (info).WaitForExit ();
			
			outStream = System.IO.File.OpenWrite ("updater.app/Contents/Resources/Base.lproj/MainMenu.nib");
			inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater.app_MainMenu.nib");
			
			copyStream (inStream, outStream);

			outStream.Close ();
			inStream.Close ();
			
			outStream = System.IO.File.OpenWrite ("updater.app/Contents/Resources/en.lproj/Credits.rtf");
			inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater.app_Credits.rtf");
			
			copyStream (inStream, outStream);

			outStream.Close ();
			inStream.Close ();
			
			outStream = System.IO.File.OpenWrite ("updater.app/Contents/Resources/en.lproj/InfoPlist.strings");
			inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater.app_InfoPlist.strings");
			
			copyStream (inStream, outStream);

			outStream.Close ();
			inStream.Close ();
			
			outStream = System.IO.File.OpenWrite ("updater.app/Contents/Info.plist");
			inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater.app_Info.plist");
			
			copyStream (inStream, outStream);

			outStream.Close ();
			inStream.Close ();
			
			outStream = System.IO.File.OpenWrite ("updater.app/Contents/PkgInfo");
			inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater.app_PkgInfo");
			
			copyStream (inStream, outStream);

			outStream.Close ();
			inStream.Close ();
		}

		/// <summary>
		/// Returns the path of a java executable, or an empty string when none is found;
		/// findPatcher treats the empty string as missing Java.
		/// </summary>
		private string findJava ()
		{
			string exe = "";
			
			switch (Environment.OSVersion.Platform)
			{
			case PlatformID.MacOSX:
				{
					// On this platform and on plain Unix only one fixed location is tried.
					FileInfo inf = new FileInfo ("/Library/Internet\\ Plug-Ins/JavaAppletPlugin.plugin/Contents/Home/bin/java");
					
					if (inf.Exists)
					{
						exe = inf.FullName;
					}
				}
				break;
			
			case PlatformID.Unix:
				{
					FileInfo inf = new FileInfo ("/usr/bin/java");
					
					if (inf.Exists)
					{
						exe = inf.FullName;
					}
				}
				break;

			default:
				// Look for the highest available JRE version of at least 7.
				foreach (string folder in new string[] { "Program Files", "Program Files (x86)" })
				{
					DirectoryInfo java = new DirectoryInfo (Environment.ExpandEnvironmentVariables ("%systemdrive%") + "\\" + folder + "\\Java");
					
					if (java.Exists)
					{
						foreach (DirectoryInfo dir in java.GetDirectories ())
						{
							// A folder qualifies when its name contains "jre", sorts at or above
							// "jre7", and sorts above the folder picked so far (exe still holds a
							// folder path inside the loop, so FileInfo.Name yields that folder's
							// name). E.g. with jre7 and jre8 present, jre7 is taken first and then
							// replaced by jre8. Both Program Files folders are scanned, so a
							// higher-sorting match in the x86 folder can replace an earlier one.
							if (dir.Name.Contains ("jre") && dir.Name.CompareTo ("jre7") != -1 && (!exe.Contains ("jre") || dir.Name.CompareTo (new FileInfo (exe).Name) == 1))
							{
								exe = dir.FullName;
							}
						}
					}
				}

				// The path to java.exe in the bin folder is appended only once a folder was
				// chosen; otherwise the empty string is returned.
				if (exe.Contains ("jre"))
				{
					exe = exe + "\\bin\\java.exe";
				}
				
				break;
			}
			
			return exe;
		}
		
		/// <summary>
		/// Sets javaAvailable. Only non-macOS Unix needs Java, because doFinish launches
		/// updater.jar there, so every other platform is marked ready.
		/// </summary>
		private void findPatcher ()
		{
			if (unix () && !isDarwin ())
			{
				int version = 0;
				string match = null;
				
				try
				{
					string java = findJava ();
					
					if (java.Length == 0)
					{
						// Jumps to the empty catch, which leaves javaAvailable at -2 (missing);
						// any other failure while running java does the same.
						throw new System.Exception ();
					}
					
					ProcessStartInfo info = new ProcessStartInfo (java, "-version");
					
					info.RedirectStandardOutput = true;
					info.RedirectStandardError = true;
					info.UseShellExecute = false;
					info.CreateNoWindow = true;
					
					Process p = new Process ();
					
					p.StartInfo = info;
					p.Start ();
					
					// java -version prints to standard error, and the first line carries the
					// version in double quotes, which the regex captures.
					string str = p.StandardError.ReadLine ();
					p.WaitForExit ();
					
					Match m = Regex.Match (str, "\"(.*?)\"");
					
					if (m.Success)
					{
						match = m.Groups [1].ToString ();
						// The captured text is compared as a string with "1.7". E.g. "1.8.0_191"
						// sorts above it and counts as usable, while "1.6.0_45" sorts below it and
						// marks Java as too old. If no quoted version is found, version stays 0
						// and Java is treated as usable.
						version = (match.CompareTo ("1.7") == -1 ? -1 : 1);
					}

					if (version == -1)
					{
						javaAvailable = -1;
					}
					else
					{
						javaAvailable = 0;
					}
				}
				catch
				{
				}
			}
			else
			{
				javaAvailable = 0;
			}
		}

		/// <summary>
		/// Anything not reported as Unix, Xbox or MacOSX is treated as Windows; here it selects
		/// case-insensitive path comparison.
		/// </summary>
		private bool windows ()
		{
			return Environment.OSVersion.Platform != PlatformID.Unix && Environment.OSVersion.Platform != PlatformID.Xbox && Environment.OSVersion.Platform != PlatformID.MacOSX;
		}

		/// <summary>
		/// Only PlatformID.Unix counts; macOS reported under that id is told apart through
		/// isDarwin.
		/// </summary>
		private bool unix ()
		{
			return Environment.OSVersion.Platform == PlatformID.Unix;
		}

		/// <summary>
		/// Copies in 16 KiB chunks until Read returns 0; neither stream is closed, because the
		/// caller owns both.
		/// </summary>
		private void copyStream (Stream inStream, Stream outStream)
		{
			byte[] buffer = new byte[16384];

			for (;;)
			{
				int bytes = inStream.Read (buffer, 0, buffer.Length);

				if (bytes <= 0)
				{
					break;
				}

				outStream.Write (buffer, 0, bytes);
			}
		}

		/// <summary>
		/// Maps an archive entry name to an absolute path under root, and throws
		/// InvalidDataException if the result would leave root, so entries such as "../x" or
		/// absolute names cannot write outside the extraction folder.
		/// </summary>
		private string entryPath (DirectoryInfo root, string path)
		{
			string rootPath = Path.GetFullPath (root.FullName);

			// The trailing separator makes the prefix test below exact, so a sibling folder such
			// as "0x" does not pass as being under "0".
			if (!rootPath.EndsWith (sep))
			{
				rootPath += sep;
			}

			// Both separator styles in the entry name are turned into the local one before
			// GetFullPath resolves "." and ".." parts. E.g. with root "C:\p\__patch\0\" the entry
			// "a/../../b" resolves to "C:\p\__patch\b" and is rejected.
			string full = Path.GetFullPath (rootPath + path.Replace ((sep == "/") ? "\\" : "/", (sep != "/") ? "\\" : "/"));

			// A separator is appended to full so that an entry resolving to root itself still
			// passes; on Windows the paths are compared ignoring case.
			if (!(full + sep).StartsWith (rootPath, windows () ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
			{
				throw new InvalidDataException ("Archive entry is outside of the extraction folder: " + path);
			}

			return full;
		}

		/// <summary>
		/// Routes failures: a timeout goes only to the timeout handler when one is set, and
		/// everything else is logged in debug mode and passed to the error handler.
		/// </summary>
		private void handleError (Exception e)
		{
			if (e is WebException && ((WebException) e).Status == WebExceptionStatus.Timeout && onTimeout != null)
			{
				onTimeout ();
				return;
			}

			if (debug)
			{
				File.AppendAllText (ERROR_LOG, e + "\n\n");
			}

			onError (e);
		}
		
		/* Create a new instance of Launchie with the url to the publically accessible root folder, the version number of the software
		 * (should match a minor release label), and optionally a debugging mode, as well as the existence of administrative
		 * privileges.  */
		public Launchie (string url, string currentVersion) : this (url, currentVersion, false, false)
		{
		}

		public Launchie (string url, string currentVersion, bool debug) : this (url, currentVersion, debug, false)
		{
		}

		/// <summary>
		/// Construction does blocking work before any handler can be registered: it may run ps to
		/// find the executable path, deletes what an earlier update left behind, and may run java
		/// -version.
		/// </summary>
		public Launchie (string url, string currentVersion, bool debug, bool forceAdmin)
		{
			this.debug = debug;
			this.admin = forceAdmin;
			this.sep = unix () ? "/" : "\\";
			this.available = -1;
			this.currentVersion = currentVersion;
			this.exePath = getProcessPath ();
			this.baseUrl = url;

			http = new WebHeaderCollection ();

			// Prepare the environment.
			cleanPatch ();
			findPatcher ();
		}
		
		/// <summary>
		/// Probes once whether WebRequest works in this runtime by fetching ConnectivityUrl. Only
		/// NotSupportedException switches to the Request class; any other failure leaves mono at 0,
		/// so the probe runs again next time and the exception reaches the caller's handler.
		/// </summary>
		private void checkWebRequest ()
		{
			if (mono == 0)
			{
				try
				{
					WebRequest req = WebRequest.Create (new Uri (ConnectivityUrl));
					StreamReader reader = new StreamReader (req.GetResponse ().GetResponseStream ());

					// The response is read to its end and discarded; only whether the request
					// succeeded matters.
					while (!reader.EndOfStream)
					{
						reader.ReadLine ();
					}

					reader.Close ();
					mono = -1;
				}
				catch (System.NotSupportedException)
				{
					mono = 1;
				}
			}
		}

		/// <summary>
		/// On Unix the path comes from ps, whose first output line is a column header and whose
		/// second line is this process's command; elsewhere the first command-line argument is
		/// used.
		/// </summary>
		private string getProcessPath ()
		{
			if (unix ())
			{
				ProcessStartInfo info = new ProcessStartInfo ("/bin/ps", "-o comm -p " + Process.GetCurrentProcess ().Id);

				info.RedirectStandardOutput = true;
				info.RedirectStandardError = true;
				info.UseShellExecute = false;
				info.CreateNoWindow = true;
				
				Process p = new Process ();

				p.StartInfo = info;
				p.Start ();
				
				p.StandardOutput.ReadLine ();
				
				string str = p.StandardOutput.ReadLine ();

				p.WaitForExit ();
				
				return str;
			}
			else
			{
				return Environment.GetCommandLineArgs () [0];
			}
		}

		/* Asynchronously or synchronously checks for any updates and returns the status code (-1 upon error, 0 when no updates
		 * are available, or 1 if updates are available). By default, requests are done in blocking threads. */
		public int Check ()
		{
			return Check (false, false);
		}
		
		/// <summary>
		/// With async true the check runs on a new thread and this returns 0 at once, which does
		/// not reflect the result; the status must then be read later or signalled through the done
		/// handler. background keeps the thread from holding the process open.
		/// </summary>
		public int Check (bool async, bool background)
		{
			if (async)
			{
				Thread thread = new Thread (new ThreadStart (doCheck));
				
				thread.IsBackground = background;
				thread.Start ();
				
				return 0;
			}
		
			doCheck ();
			return available;
		}
		
		private void doCheck ()
		{
			// A settled result (0 or 1) is reused; only the initial or failed state of -1 triggers
			// a request.
			if (available != -1)
			{
				return;
			}
			
			doForceCheck ();
		}
		
		/* Asynchronously or synchronously checks for any updates (conviently ignoring cached results), and returns the status
		 * code (-1 upon error, 0 when no updates are available, or 1 if updates are available). By default, requests are
		 * done in blocking threads. */
		public int ForceCheck ()
		{
			return ForceCheck (false, false);
		}
		
		public int ForceCheck (bool async, bool background)
		{
			if (async)
			{
				Thread thread = new Thread (new ThreadStart (doForceCheck));
				
				thread.IsBackground = background;
				thread.Start ();
				
				return 0;
			}
		
			doForceCheck ();
			return available;
		}
		
		private void doForceCheck ()
		{
			string response;
			
			// Reset first, so a successful response with no matching line leaves 0; a failure
			// overwrites it with -1 in the catch.
			available = 0;
			
			try
			{
				response = "";

				checkWebRequest ();

				if (mono == 1)
				{
					Request httpReq = new Request (baseUrl + "/versions.txt");

					httpReq.Headers = http;
					httpReq.Timeout = timeout;

					StreamReader httpReader = new StreamReader (httpReq.GetResponse ().ResponseStream);
					response = httpReader.ReadToEnd ();
					httpReader.Close ();
				}
				else
				{
					WebRequest req = WebRequest.Create (new Uri (baseUrl + "/versions.txt"));

					req.Headers = http;
					req.Timeout = timeout;

					StreamReader reader = new StreamReader (req.GetResponse ().GetResponseStream ());
					response = reader.ReadToEnd ();
					reader.Close ();
				}

				// Each non-empty line is expected as "from to", separated by one space or tab. A
				// line whose first token equals currentVersion sets the next version, and a later
				// matching line overrides an earlier one. E.g. with current "1.0" and lines "1.0
				// 1.1" and "1.1 1.2", availableVersion becomes "1.1" and available becomes 1.
				foreach (string line in response.Split (new char[] {'\n', '\r' }))
				{
					if (line.Length > 0)
					{
						// Lines with extra spaces split into more than two tokens and are ignored.
						string[] split = line.Split (new char[] {' ', '\t'});

						if (split.Length == 2 && split [0] == currentVersion)
						{
							availableVersion = split [1];
							available = 1;
						}
					}
				}

				if (onDone != null)
				{
					// The done handler is one-shot: it is cleared before being called, so the
					// handler can register the next one for the following step without it being
					// wiped.
					OnDone tmp = onDone;

					onDone = null;
					tmp ();
				}
			}
			catch (ThreadAbortException s)
			{
				// ignore "Thread was being aborted."
			}
			catch (Exception e)
			{
				handleError (e);

				// handleError runs first, so a handler that reads the status during the callback
				// still sees 0 or 1 rather than -1.
				available = -1;
			}
		}

		/* Asynchronously or synchronously grabs a copy of the release notes for the update release notes from the server and
		 * returns as a string whether the process fails or succeeds in the calling thread. By default, requests are done in
		 * blocking threads. */
		public string DownloadReleaseNotes ()
		{
			DownloadReleaseNotes (false, false);
			return releaseNotes;
		}
		
		public string DownloadReleaseNotes (bool async, bool background)
		{
			if (async)
			{
				Thread thread = new Thread (new ThreadStart (doDownloadReleaseNotes));
				
				thread.IsBackground = background;
				thread.Start ();
				
				return "";
			}
		
			doDownloadReleaseNotes ();
			return releaseNotes;
		}
		
		private void doDownloadReleaseNotes ()
		{
			try
			{
				checkWebRequest ();

				if (mono == 1)
				{
					// The notes live in a folder named after both versions, e.g.
					// "1.0_1.1/release_notes.txt", so availableVersion must have been set by a
					// check first.
					Request httpReq = new Request (baseUrl + "/" + currentVersion + "_" + availableVersion + "/release_notes.txt");

					httpReq.Headers = http;
					httpReq.Timeout = timeout;

					StreamReader httpReader = new StreamReader (httpReq.GetResponse ().ResponseStream);
					releaseNotes = httpReader.ReadToEnd ();
					httpReader.Close ();
				}
				else
				{
					WebRequest req = WebRequest.Create (new Uri (baseUrl + "/" + currentVersion + "_" + availableVersion + "/release_notes.txt"));

					req.Headers = http;
					req.Timeout = timeout;

					StreamReader reader = new StreamReader (req.GetResponse ().GetResponseStream ());
					releaseNotes = reader.ReadToEnd ();
					reader.Close ();
				}

				if (onDone != null)
				{
					OnDone tmp = onDone;

					onDone = null;
					tmp ();
				}
			}
			catch (ThreadAbortException e)
			{
				// ignore "Thread was being aborted."
			}
			catch (Exception e)
			{
				handleError (e);
			}
		}
		
		/* Asynchronously or synchronously downloads the available update package in a blocking thread from the server in the
		 * calling thread. By default, requests are done in blocking threads. */
		public void Download ()
		{
			Download (false, false);
		}
		
		public void Download (bool async, bool background)
		{
			if (async)
			{
				Thread thread = new Thread (new ThreadStart (doDownload));
				
				thread.IsBackground = background;
				thread.Start ();
				
				return;
			}
		
			doDownload ();
		}
		
		private void doDownload ()
		{
			try
			{
				// Fetches the size first if it is unknown, so progress can be computed; if the
				// size stays unknown, the file is still downloaded but no progress is reported
				// during the loop.
				if (downloadSize == -1.0)
				{
					DownloadSize ();
				}

				Stream stream = null;

				checkWebRequest ();

				if (mono == 1)
				{
					Request httpReq = new Request (baseUrl + sep + currentVersion + "_" + availableVersion + sep + "patch.zip");

					httpReq.Headers = http;
					httpReq.Timeout = timeout;

					stream = httpReq.GetResponse ().ResponseStream;
				}
				else
				{
					WebRequest req = WebRequest.Create (new Uri (baseUrl + sep + currentVersion + "_" + availableVersion + sep + "patch.zip"));

					req.Headers = http;
					req.Timeout = timeout;

					stream = req.GetResponse ().GetResponseStream ();
				}

				long total = 0;
				
				DirectoryInfo info = new DirectoryInfo (PATCH_FOLDER);
				
				info.Create ();
				// The folder is marked hidden and polled until it is reported to exist, because
				// the numbered subfolder is created inside it next.
				info.Attributes |= FileAttributes.Hidden;
				
				while (!info.Exists)
				{
					info.Refresh ();
				}
				
				DirectoryInfo arch;
				int num = 0;
				
				// Picks the first unused number, so with folders 0 and 1 already present the
				// package goes to __patch/2/patch.zip.
				do
				{
					arch = new DirectoryInfo (info.FullName + sep + num);
					num++;
				}
				while (arch.Exists);
				
				arch.Create ();
				
				while (!arch.Exists)
				{
					arch.Refresh ();
				}
				
				using (Stream outStream = System.IO.File.Open (arch.FullName + sep + "patch.zip", FileMode.Create, FileAccess.Write, FileShare.None))
				{
						int bytesRead;
						byte[] buffer = new byte[16384];
						
						while ((bytesRead = stream.Read (buffer, 0, buffer.Length)) > 0)
						{
							outStream.Write (buffer, 0, bytesRead);
							
							// See if we can track download progress (Content-Length may not be present).
							if (downloadSize > 0)
							{
								total += bytesRead;
								// E.g. 4096 of 16384 bytes received gives 25.
								progress = System.Convert.ToDouble (total * 100) / downloadSize;
			
								if (onProgress != null)
								{
									onProgress (progress);
								}
							}
						}

						outStream.Close ();
				}

				stream.Close ();
				
				// If progress didn't hit 100% on its own, ensure we emit a final signal.
				if (downloadSize > 0)
				{
					// A final 100 is sent even when the counted bytes fell short of the announced
					// size.
					progress = 100;

					if (onProgress != null)
					{
						onProgress (progress);
					}
				}
				
				// Progress goes back to 0 so the extraction starts counting afresh.
				patchAvailable = true;
				progress = 0;
				
				if (onDone != null)
				{
					OnDone tmp = onDone;

					onDone = null;
					tmp ();
				}
			}
			catch (ThreadAbortException s)
			{
				// ignore "Thread was being aborted."
			}
			catch (Exception e)
			{
				handleError (e);
			}
		}

		/* Asynchronously or synchronously grabs the size of the update package in a blocking thread from the server in the
		 * calling thread. By default, requests are done in blocking threads. */
		public double DownloadSize ()
		{
			DownloadSize (false, false);
			return downloadSize;
		}
		
		public double DownloadSize (bool async, bool background)
		{
			if (async)
			{
				Thread thread = new Thread (new ThreadStart (doDownloadSize));
				
				thread.IsBackground = background;
				thread.Start ();
				
				return 0.0;
			}
		
			doDownloadSize ();
			return downloadSize;
		}
		
		private void doDownloadSize ()
		{
			try
			{
				string contentLength = "";

				checkWebRequest ();

				if (mono == 1)
				{
					Request httpReq = new Request (baseUrl + sep + currentVersion + "_" + availableVersion + sep + "patch.zip");

					httpReq.Headers = http;
					httpReq.Timeout = timeout;

					// On the Request path the response is fetched, and Content-Length is then read
					// back from httpReq.Headers.
					httpReq.GetResponse ();
					contentLength = httpReq.Headers ["Content-Length"];
				}
				else
				{
					WebRequest req = WebRequest.Create (new Uri (baseUrl + sep + currentVersion + "_" + availableVersion + sep + "patch.zip"));

					req.Timeout = timeout;
					req.Headers = http;
					// HEAD fetches only the headers, so the package itself is not transferred
					// here.
					req.Method = "HEAD";

					contentLength = req.GetResponse ().Headers ["Content-Length"];
				}

				// A missing or non-numeric Content-Length leaves the size unknown (-1.0) and
				// reports 100 at once, since no percentage can be tracked during the download.
				if (!Double.TryParse (contentLength, out downloadSize))
				{
					downloadSize = -1.0;
					progress = 100;

					if (onProgress != null)
					{
						onProgress (progress);
					}
				}
			}
			catch (ThreadAbortException e)
			{
				// ignore "Thread was being aborted."
			}
			catch (Exception e)
			{
				handleError (e);
				
				downloadSize = -1.0;
			}
		}
		
		/* Asynchronously or synchronously decompresses all files from the update package to their proper locations in a
		 * blocking thread from the server in the calling thread. By default, requests are done in blocking threads. */
		public void Extract ()
		{
			Extract (false, false);
		}
		
		public void Extract (bool async, bool background)
		{
			if (async)
			{
				Thread thread = new Thread (new ThreadStart (doExtract));
				
				thread.IsBackground = background;
				thread.Start ();
				
				return;
			}
		
			doExtract ();
		}
		
		private void doExtract ()
		{
			// Runs only after a completed download, and only once per currentVersion, since
			// extracting is set here and cleared only by setCurrentVersion.
			if (!patchAvailable || extracting)
			{
				return;
			}

			extracting = true;

			try
			{
				int total = 0, current = 0;
				DirectoryInfo info = null;

				// Picks the first numbered folder whose only file is patch.zip, i.e. a package not
				// yet unpacked. If none qualifies, info stays null, the open below throws, and
				// handleError receives the exception.
				foreach (DirectoryInfo dir in new DirectoryInfo (PATCH_FOLDER).GetDirectories ())
				{
					if (new FileInfo (dir.FullName + sep + "patch.zip").Exists && dir.GetFiles ("*", SearchOption.AllDirectories).LongLength == 1)
					{
						info = dir;
						break;
					}
				}

				ZipArchive archive = ArchiveFactory.Open (info.FullName + sep + "patch.zip") as ZipArchive;
				
				// The first pass counts files only, so directory entries do not affect the
				// percentage.
				foreach (ZipArchiveEntry entry in archive.Entries)
				{
					if (!entry.IsDirectory)
					{
						total++;
					}
				}
				
				foreach (ZipArchiveEntry entry in archive.Entries)
				{
					string path = entry.Key;
					
					if (!entry.IsDirectory)
					{
						long size = entry.Size;
						// Entries are unpacked inside the package's own folder, next to patch.zip;
						// entryPath throws for any entry that would land outside it, which stops
						// the whole extraction.
						FileInfo file = new FileInfo (entryPath (info, path));
						
						// Extract all of the files to their proper destinations.
						Directory.CreateDirectory (file.Directory.FullName);
						
						FileStream outStream = file.Open (FileMode.Create);
						Stream inStream = entry.OpenEntryStream ();
						
						// Reads at most the remaining size per pass, and stops early if the stream
						// ends before the declared size.
						for (long i = 0; i < size;)
						{
							byte[] buffer = new byte[Math.Min (16384, size - i)];
							
							int read = inStream.Read (buffer, 0, buffer.Length);

							if (read <= 0)
							{
								break;
							}

							outStream.Write (buffer, 0, read);
							
							i += read;
						}

						outStream.Close ();

						current++;
						// E.g. after the 3rd of 4 files, progress is 75.
						progress = (current * 100.0) / total;

						if (onProgress != null)
						{
							onProgress (progress);
						}
					}
					// If the entry is a directory, create it.
					else
					{
						Directory.CreateDirectory (entryPath (info, path));
					}
				}

				// The archive is disposed so its file is released before patch.zip is deleted.
				archive.Dispose ();
				archive = null;

				new FileInfo (info.FullName + sep + "patch.zip").Delete ();

				progress = 100;

				if (onProgress != null)
				{
					onProgress (progress);
				}

				progress = 0;

				if (onDone != null)
				{
					OnDone tmp = onDone;

					onDone = null;
					tmp ();
				}
			}
			catch (ThreadAbortException e)
			{
				// ignore "Thread was being aborted."
			}
			catch (Exception e)
			{
				handleError (e);
			}
		}
		
		/* Asynchronously or synchronously finishes the update process by running a helper in a blocking thread from the server
		 * in the calling thread. By default, requests are done in blocking threads. */
		public void Finish ()
		{
			Finish (false, false);
		}
		
		public void Finish (bool async, bool background)
		{
			if (async)
			{
				Thread thread = new Thread (new ThreadStart (doFinish));
				
				thread.IsBackground = background;
				thread.Start ();
				
				return;
			}
		
			doFinish ();
		}
		
		private void doFinish ()
		{
			try
			{
				// Arguments for the helper: a fixed name, the executable path, this process's id,
				// and the debug and admin flags as 0 or 1; the format strings for the macOS and
				// Java helpers use only the first four.
				object[] args = new object[] { "CraftY", exePath, Process.GetCurrentProcess ().Id, (debug ? 1 : 0), (admin ? 1 : 0) };

				if (unix ())
				{
					if (isDarwin ())
					{
						initializeUpdater ();

						// The helper is given the app bundle rather than the inner binary, e.g.
						// "/Applications/X.app/Contents/MacOS/X" becomes "/Applications/X.app";
						// the exePath field itself is overwritten.
						exePath = exePath.Substring (0, exePath.IndexOf (".app") + 4);
						args [1] = exePath;
						
						ProcessStartInfo info = new ProcessStartInfo ();
						
						info.Arguments = String.Format ("{0} \"{1}\" {2} {3}", args);
						info.WorkingDirectory = Environment.CurrentDirectory;
						info.FileName = "updater.app/Contents/MacOS/updater";

						Process.Start (info);
					}
					else
					{
						// The jar is written from the "updater" resource and marked hidden, then
						// run with the java executable that findJava returns.
						string argument = String.Format ("-jar updater.jar {0} \"{1}\" {2} {3}", args);
						FileStream outStream = File.Create ("updater.jar");

						FileInfo finfo = new FileInfo ("updater.jar");

						finfo.Attributes |= FileAttributes.Hidden;

						Stream inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater");

						copyStream (inStream, outStream);
						
						outStream.Close ();
						inStream.Close ();

						ProcessStartInfo info = new ProcessStartInfo ();

						info.Arguments = argument;
						info.WindowStyle = ProcessWindowStyle.Hidden;
						info.WorkingDirectory = Environment.CurrentDirectory;
						info.FileName = findJava ();

						Process.Start (info);
					}
				}
				else
				{
					// The Windows helper comes from the "updater_win" resource and receives all
					// five arguments.
					string argument = String.Format ("{0} \"{1}\" {2} {3} {4}", args);
					FileStream outStream = File.Create ("updater.exe");

					FileInfo finfo = new FileInfo ("updater.exe");
					
					finfo.Attributes |= FileAttributes.Hidden;
					
					Stream inStream = Assembly.GetExecutingAssembly ().GetManifestResourceStream ("updater_win");
					
					copyStream (inStream, outStream);
					
					outStream.Close ();
					inStream.Close ();
					
					ProcessStartInfo info = new ProcessStartInfo ();

					info.Arguments = argument;
					info.WindowStyle = ProcessWindowStyle.Hidden;
					info.WorkingDirectory = Environment.CurrentDirectory;
					info.FileName = "updater.exe";
					
					if (admin)
					{
						// "runas" asks the shell to start the helper with administrative rights.
						info.Verb = "runas";
					}

					Process.Start (info);
				}
				// The done handler fires as soon as the helper has been started, without waiting
				// for it to finish.
				if (onDone != null)
				{
					OnDone tmp = onDone;

					onDone = null;
					tmp ();
				}
			}
			catch (Exception e)
			{
				handleError (e);
			}
		}
		
		/* Adds a new HTTP header to the HTTP requests made by this instance. */
		public void AddHttpHeader (string name, string value)
		{
			// A header added here applies to every later request of this instance, since the
			// collection is shared.
			http.Add (name, value);
		}
		
		/* Removes an HTTP header from the HTTP requests made by this instance. */
		public void RemoveHttpHeader (string name)
		{
			http.Remove (name);
		}
		
		/* Removes all HTTP headers from the HTTP requests made by this instance. */
		public void CleanHttpHeaders ()
		{
			http.Clear ();
		}

		[DllImport ("libc", EntryPoint = "uname")]
		private static extern int uname (IntPtr buff);
	}
}
