// Stand-in for the Crittercism plug-in's CrittercismAndroid, written for this port. There is no
// crash-report service here: each call is recorded in calls, as "method(arguments)".
using System.Collections.Generic;

public static class CrittercismAndroid
{
	/// <summary>
	/// The calls made so far, oldest first.
	/// </summary>
	public static readonly List<string> calls = new List<string>();

	public static void Init(string p_appId, bool p_delaySendingAppLoad, bool p_shouldCollectLogcat, string p_customVersionName)
	{
		calls.Add("Init(" + string.Join(", ", p_appId, p_delaySendingAppLoad, p_shouldCollectLogcat, p_customVersionName) + ")");
	}

	public static void Update()
	{
		calls.Add("Update()");
	}
}
