using System;

/// <summary>
/// Client-wide settings. StaticFilesURL is where the static files (XML listings) are served;
/// DALLATIA_STATIC_URL points it elsewhere.
/// </summary>
public static class Globals
{
	public static string StaticFilesURL = Environment.GetEnvironmentVariable("DALLATIA_STATIC_URL") ?? "http://127.0.0.1:8080/";
	public static string ClientVersion = "1.0";
}
