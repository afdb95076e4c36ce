// Stand-in for the UniWebView plug-in's web view component, written for this port: there is no
// browser here, so the view keeps the address it was given, the one it last loaded, its insets
// from the screen's edges and whether it is shown.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public string url;
	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);

	public string loadedUrl { get; private set; }
	public bool shown { get; private set; }

	public void Load()
	{
		loadedUrl = url;
	}

	public void Show()
	{
		shown = true;
	}

	public void Dismiss()
	{
		shown = false;
	}
}
