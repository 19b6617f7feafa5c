/*
 * Supplies the test collection and the in-process HTTP server used by the launcher and game tests.
 * The "Launchie" collection disables parallel runs, since its tests change process-wide state such
 * as the working folder and static URLs. LocalServer binds a free loopback port and serves its
 * in-memory Files map on a background thread. It also records every request header line in
 * lowercase for assertions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

[CollectionDefinition("Launchie", DisableParallelization = true)]
public class LaunchieCollection
{
}

// A small HTTP/1.1 server on 127.0.0.1 serving files from memory (GET and HEAD), one request per connection.
public sealed class LocalServer : IDisposable
{
	public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
	public readonly List<string> RequestHeaders = new List<string>();
	/// <summary>
	/// Port 0 lets the system pick a free port; Url reads it back after Start.
	/// </summary>
	private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

	public LocalServer()
	{
		// The root path always answers "ok" unless a test replaces it.
		Files["/"] = Encoding.ASCII.GetBytes("ok");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public string Url { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public void Add(string path, string text)
	{
		Files[path] = Encoding.UTF8.GetBytes(text);
	}

	public static byte[] Zip(params (string name, string text)[] entries)
	{
		MemoryStream ms = new MemoryStream();
		// leaveOpen keeps the memory stream usable after the archive is disposed, which writes the
		// archive's directory before ToArray.
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
		{
			foreach ((string name, string text) e in entries)
			{
				using (StreamWriter w = new StreamWriter(zip.CreateEntry(e.name).Open()))
				{
					w.Write(e.text);
				}
			}
		}
		return ms.ToArray();
	}

	private void Serve()
	{
		try
		{
			// Handles one connection at a time until Stop makes AcceptTcpClient throw, which ends
			// the loop silently.
			for (;;)
			{
				using (TcpClient client = listener.AcceptTcpClient())
				try
				{
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string[] request = (reader.ReadLine() ?? "").Split(' ');
					// Header lines are read up to the blank line; request bodies are never read.
					for (string line; !string.IsNullOrEmpty(line = reader.ReadLine());)
					{
						lock (RequestHeaders)
						{
							RequestHeaders.Add(line.ToLowerInvariant());
						}
					}
					byte[] body;
					bool found = request.Length > 1 && Files.TryGetValue(request[1], out body);
					// A missing path or an unknown one gets a 404 with body "not found"; a HEAD
					// request gets the same headers without the body.
					body = found ? Files[request[1]] : Encoding.ASCII.GetBytes("not found");
					string head = (found ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
					stream.Write(Encoding.ASCII.GetBytes(head));
					if (request[0] != "HEAD")
					{
						stream.Write(body);
					}
				}
				catch (IOException)
				{
				}
			}
		}
		catch (Exception)
		{
		}
	}

	public void Dispose()
	{
		listener.Stop();
	}
}
