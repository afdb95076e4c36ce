// Stand-in for NGUI's UICheckbox, written for this port: a box that a click checks or unchecks.
// Once started, each change sends the function named in functionName (OnActivate unless the scene
// names another) with the new state to the event receiver, or to the checkbox's own object. A
// state set before the checkbox starts is taken silently; until one is set, it is startsChecked.
// Boxes under one radioButtonRoot are a group: one that becomes checked unchecks the others, and
// unless optionCanBeNone a click leaves the group's checked box checked.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public bool startsChecked = true;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	bool m_checked;
	bool m_set;
	bool m_started;

	public bool isChecked
	{
		get { return m_set ? m_checked : startsChecked; }
		set
		{
			bool __changed = value != isChecked;
			m_checked = value;
			m_set = true;
			if (value && radioButtonRoot != null)
			{
				foreach (UICheckbox __other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
				{
					if (__other != this) __other.isChecked = false;
				}
			}
			if (!__changed || !m_started) return;
			GameObject __receiver = eventReceiver != null ? eventReceiver : gameObject;
			__receiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Start()
	{
		m_started = true;
	}

	void OnClick()
	{
		if (enabled && (!isChecked || optionCanBeNone || radioButtonRoot == null)) isChecked = !isChecked;
	}
}
