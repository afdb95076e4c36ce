// Stand-in for the Google Play expansion-file downloader plug-in, written for this port: the
// game's data all ship with it here, so no expansion file is needed. The expansion path is the
// game's data folder, the main expansion file is found there, and there is nothing to fetch.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		return Application.dataPath;
	}

	public static string GetMainOBBPath(string p_expansionFilePath)
	{
		return p_expansionFilePath;
	}

	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader: no expansion file is needed");
	}
}
