/*
 * Slides an XP panel in and out. Show raises it and plays the gain sound 1.1 s later. A countdown
 * run by Update decides when it goes: Show sets a huge hold, Hide shortens the countdown to about
 * a second, and LevelUp gives five seconds. At zero, HideForReal slides the content out and
 * Deactivate switches it off 1.5 s later.
 */
using UnityEngine;

public class HUDXpBar : OmniverseEntity {
	
	#region Variables
	public AudioClip XpGainedSound;

	/// <summary>
	/// Starts at 0, so the first Update already calls HideForReal before anything has called Show.
	/// </summary>
	private float m_timeToDeactivate = 0;

	#endregion
	
	#region Properties
	private UIAnchor m_anchor
	{
		get { return GetComponent<UIAnchor>(); }
	}
	
	private GameObject m_content
	{
		get { return m_anchor.transform.FindChild("content").gameObject; }
	}
	
	private UISprite m_fill
	{
		get { return m_content.transform.FindChild("bar/fill").GetComponent<UISprite>(); }
	}
	
	private UILabel m_level
	{
		get { return m_content.transform.FindChild("level").GetComponent<UILabel>(); }
	}
	
	private UILabel m_title
	{
		get { return m_content.transform.FindChild("level_text").GetComponent<UILabel>(); }
	}
	
	// FILL
	public float LevelProgress
	{
		set { m_fill.fillAmount = value; }
	}
	
	// LEVEL
	public int Level
	{
		set { m_level.text = value + ""; }
	}
	#endregion

	private void Start()
	{
		m_anchor.uiCamera = UICamera.mainCamera;
	}

	// SHOW
	public void Show()
	{
		// Start runs again so the anchor follows whatever UI camera is main now.
		Start();

		m_content.SetActive(true);
		CancelInvoke("Deactivate");
		m_content.SetActive(true);
		TweenPosition tween = m_content.GetComponent<TweenPosition>();
		tween.delay = 0;
		m_title.transform.localPosition = new Vector3(-1316,250,0);

		if (XpGainedSound)
		{
			Utils.InvokeLater(1.1f, () => 
            {
                application.Game.Environment.Effect.PlaySound(XpGainedSound, 1.0f);
            });
		} // end if

		ShowTitle();


        // This huge value holds the panel up until Hide or LevelUp shortens it.
        m_timeToDeactivate = 99999;
        // The panel is moved to the tween's start position, so each slide begins from the same
        // place.
        transform.localPosition = tween.from;
        tween.Play(true);
	}
	
	// HIDE
	public void Hide()
	{
        // Values under 100 are real countdowns and are kept, with a floor of one second: 5 stays 5
        // and 0.3 becomes 1. The hold values are replaced with 1.
        if (m_timeToDeactivate < 100)
            m_timeToDeactivate = Mathf.Max(m_timeToDeactivate, 1.0f);
        else
            m_timeToDeactivate = 1.0f;
	}

    public void HideForReal()
    {
        TweenPosition tween = m_content.GetComponent<TweenPosition>();
        tween.Play(false);
        CancelInvoke("Deactivate");
        Invoke("Deactivate", 1.5f);
    }

    void Update()
    {
        m_timeToDeactivate -= Time.deltaTime;

        if (m_timeToDeactivate <= 0)
        {
            HideForReal(); 
            // Resetting to a huge value makes HideForReal run once per countdown.
            m_timeToDeactivate = 999999;
        }
    }

	
	// DEACTIVATE
	private void Deactivate()
	{
		// The level-up child is turned off and the title shown again, so the next Show starts
		// clean.
		m_content.transform.FindChild("level_up").gameObject.SetActive(false);
		ShowTitle();
		m_content.SetActive(false);
	}

	// LEVEL UP
	public void LevelUp()
	{
		m_content.transform.FindChild("level_up").GetComponent<ModalLevelUp>().Show();

        m_timeToDeactivate = 5.0f;
	}
	
	// SHOW TITLE
	public void ShowTitle()
	{
		m_title.gameObject.SetActive(true);
	}
	
	// HIDE TITLE
	public void HideTitle()
	{
		m_title.gameObject.SetActive(false);
	}
}
