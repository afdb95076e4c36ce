// Stand-in for NGUI's UIStretch, written for this port: stretches an object over the screen as
// seen by a camera. The camera is kept; nothing is drawn.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
}
