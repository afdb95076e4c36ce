/*
 * Shows one mission row: the caller sets the public fields, then Show writes them into the labels,
 * picks completed or grey colours and replays the scale tween from its start.
 */
using UnityEngine;

public class MissionView : OmniverseEntity
{
	#region public properties

	public string Description;
	public bool IsComplete;
	public int Step;
	public int Total;
	#endregion
	
	#region unity methods
	
	void Start()
	{
		gameObject.SetActive(false);
		// Starts hidden and flattened to 1% height.
		transform.localScale = new Vector3(1,0.01f,0);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		GetComponent<TweenScale>().Reset();

        UISprite baseSprite = transform.FindChild("base").GetComponent<UISprite>();
        UILabel progress = transform.FindChild("progress").GetComponent<UILabel>();
        UILabel desc = transform.FindChild("description").GetComponent<UILabel>();
        desc.text = Description;
        // Step 2 of Total 5 reads "2/5".
        progress.text = Step + "/" + Total;

		GetComponent<TweenScale>().Play(true);

        if (IsComplete)
        {
            baseSprite.color = new Color(0.49f, 0.67f, 0.77f);
            desc.color = new Color(0.86f, 0.94f, 0.99f);
            progress.color = new Color(0.94f, 0.71f, 0.24f);
        }
        else
        {
            baseSprite.color = new Color(0.45f, 0.45f, 0.45f);
            desc.color = new Color(0.6f, 0.6f, 0.6f);
            progress.color = new Color(0.6f, 0.15f, 0.15f);
		}
	}

	public void Hide()
	{
		// Hiding only plays the scale tween in reverse, and the object stays active.
		GetComponent<TweenScale>().Play(false);
	}
	#endregion
}
