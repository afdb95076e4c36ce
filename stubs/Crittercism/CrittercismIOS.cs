// Stand-in for the Crittercism plug-in's CrittercismIOS, written for this port. There is no
// crash-report service here: each call is recorded in calls, as "method(arguments)".
using System.Collections.Generic;

public static class CrittercismIOS
{
	/// <summary>
	/// The calls made so far, oldest first.
	/// </summary>
	public static readonly List<string> calls = new List<string>();

	public static void Init(string p_appId)
	{
		calls.Add("Init(" + p_appId + ")");
	}
}
