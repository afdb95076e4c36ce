// Stand-in for the Amazon GameCircle plug-in's AGSClient, written for this port. There is no
// service here: it is never ready, and each call is recorded in calls.
using System.Collections.Generic;

public static class AGSClient
{
	/// <summary>
	/// The calls made so far, oldest first.
	/// </summary>
	public static readonly List<string> calls = new List<string>();

	public static bool IsServiceReady()
	{
		calls.Add("IsServiceReady()");
		return false;
	}
}
