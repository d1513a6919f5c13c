using System;
using System.IO;

/// <summary>
/// When this build was made, and how long ago.
/// </summary>
public static class Version
{
	public static DateTime date { get { return File.GetLastWriteTime(typeof(Version).Assembly.Location); } }
	public static TimeSpan age { get { return DateTime.Now - date; } }
}
