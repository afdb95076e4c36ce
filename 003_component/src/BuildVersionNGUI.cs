/*
 * Shows versionText's text on the sibling UILabel, or removes itself if there is no label.
 */
using UnityEngine;

public class BuildVersionNGUI : OmniverseEntity
{
	public TextAsset versionText;
	
	void Awake()
	{
		UILabel label = GetComponent<UILabel>();
		if(!label)
		{
			Destroy(this);
			return;
		}
		label.text = versionText.text;
	}
}
