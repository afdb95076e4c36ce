/*
 * Runs the achievements screen with two tabs. Show fades in the buttons and panel and opens the
 * missions tab after 0.35 s. The button click handlers switch tabs, marking the chosen button
 * selected and showing one content area while hiding the other. Selecting achievements rebuilds a
 * scrolling grid of badge tiles from the controller's list. Hide fades everything out and destroys
 * the screen half a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsScreen : OmniverseEntity
{
	#region private vars
	private TweenPosition m_missionTween;
	private TweenPosition m_achievementTween;

    /// <summary>
    /// Prefab cloned once per achievement when the grid is built.
    /// </summary>
    [SerializeField]
    private AchievementItem m_badgeTemplate;

    /// <summary>
    /// Holds the tiles from the last build; it is created in Start, so Start must run before the
    /// achievements tab is opened.
    /// </summary>
    private List<AchievementItem> m_itemsList;
    private List<MenuButton> m_buttonsList;
    
    private MenuButton m_achievementsBtn;
    private MenuButton m_missionsBtn;
 
    #endregion

    #region private accessors
    /// <summary>
    /// These accessors search the hierarchy again on every use rather than caching.
    /// </summary>
    UIAnchor m_anchor
    {
        get { return transform.GetComponent<UIAnchor>(); }
    }
    private UIPanel m_content
    {
        get { return transform.FindChild("content").GetComponent<UIPanel>(); }
    }
    private MissionsScreen m_missions
    {
        get { return m_content.transform.FindChild("missions").GetComponent<MissionsScreen>(); }
    }
    private TweenAlpha m_alpha
    {
        get { return m_content.GetComponent<TweenAlpha>(); }
    }
    private UIPanel m_items
    {
        get { return m_content.transform.FindChild("items").GetComponent<UIPanel>(); }
    }
    private UIDraggablePanel m_dragPanel
    {
        get { return m_content.transform.FindChild("items").GetComponent<UIDraggablePanel>(); }
    }
    #endregion
    #region public methods
	
	/// <summary>
	/// The list starts empty; PopulateAchievements replaces the tiles it holds.
	/// </summary>
	void Start()
	{
	    m_itemsList = new List<AchievementItem>();
	}

	public void Show()
	{
		m_anchor.uiCamera = UICamera.mainCamera;
		m_anchor.transform.localPosition = Vector3.zero;

		var butttonsPanel = m_content.transform.FindChild("buttons").GetComponent<UIPanel>();

		m_content.transform.FindChild("buttons").GetComponent<TweenAlpha>().Play(true);

		m_content.transform.FindChild("buttons/achievements/_Panel").GetComponent<TweenAlpha>().Play(true);
		m_content.transform.FindChild("buttons/missions/_Panel").GetComponent<TweenAlpha>().Play(true);


		m_achievementsBtn = butttonsPanel.transform.FindChild("achievements").GetComponent<MenuButton>();
		m_missionsBtn = butttonsPanel.transform.FindChild("missions").GetComponent<MenuButton>();

		m_buttonsList = new List<MenuButton>();
		m_buttonsList.Add(m_achievementsBtn);
		m_buttonsList.Add(m_missionsBtn);
		
		m_missionTween = m_missionsBtn.GetComponentInChildren<TweenPosition>();
		m_achievementTween = m_achievementsBtn.GetComponentInChildren<TweenPosition>();
		
        m_alpha.Play(true);
        // Cancelling first keeps a second Show within 0.35 s from queuing the missions tab twice.
        CancelInvoke("ShowMissions");
        Invoke("ShowMissions", 0.35f);
	}

	/// <summary>
	/// Selects the passed button and deselects every other one in the list.
	/// </summary>
	private void SelectButton(MenuButton p_selectedBtn)
	{
		foreach(MenuButton button in m_buttonsList)
		{
			if(button == p_selectedBtn)
			{
				button.Select();
			}
			else
			{
				button.Deselect();
			}
		}
	}
    
    public void ShowMissions()
    {
		SelectButton(m_missionsBtn);

		MissionsScreen missions = m_content.transform.FindChild("missions").GetComponent<MissionsScreen>();
		missions.Show();
		m_content.transform.FindChild("title2").gameObject.SetActive(false);

 
    }
    
    public void HideMissions()
    {

		MissionsScreen missions = m_content.transform.FindChild("missions").GetComponent<MissionsScreen>();
		missions.Hide();
		m_content.transform.FindChild("title2").gameObject.SetActive(true);
    }

    public void Hide()
    {
		// A still-pending ShowMissions from Show is cancelled so it cannot reopen missions during
		// the fade-out.
		CancelInvoke("ShowMissions");
		
		m_content.transform.FindChild("buttons").GetComponent<TweenAlpha>().Play(false);

		m_content.transform.FindChild("buttons/achievements/_Panel").GetComponent<TweenAlpha>().Play(false);
		m_content.transform.FindChild("buttons/missions/_Panel").GetComponent<TweenAlpha>().Play(false);
		
		HideAchievements();
        m_alpha.Play(false);
        // Removal waits 0.5 s, giving the fade-outs time to run.
        Invoke("Remove", 0.5f);
    }

    private void Remove()
    {
        Destroy(transform.gameObject);
    }

    #endregion
    //--------------------------------------------------------------------------

    #region private methods

    private void PopulateAchievements()
    {
    	var achievements = application.Controller.Achievement.AchievementList;
		
        // Despite the names, currentY feeds the x coordinate and currentX the y coordinate. Tiles
        // stack in columns of three at y 195, 55 and -85, and each full column moves x right by
        // 455 and widens the panel by 550.
        float startY = 195;
        float currentY = 0.0f;
        float currentX = startY;
        int itemsIndex = 0;
        float finalPanelSize = 1100f;

        UIDragPanelContents dragg = GetComponentInChildren<UIDragPanelContents>();

        // Old tiles are destroyed first so repeated tab clicks do not stack duplicates.
        foreach (AchievementItem oldItem in m_itemsList)
        {
            Destroy(oldItem.gameObject);
        }
        m_itemsList.Clear();

        for(int i=0; i<achievements.Count;i++)
		{
			var achievement = achievements[i];

            AchievementItem item = Instantiate(m_badgeTemplate) as AchievementItem;
            item.Title = Localization.Localize(achievement.Title).ToUpper();
			item.Description = Localization.Localize(achievement.Description).ToUpper();
			item.SpriteName = achievement.SpriteName;
            // Forwards drag, press and scroll from each tile's button to the drag contents, so
            // gestures that start on a tile still scroll the list.
            if (dragg != null)
            {
                UIButton button = item.GetComponentInChildren<UIButton>();
                if (button != null)
                {
                	UIForwardEvents fwd = button.gameObject.AddComponent<UIForwardEvents>();
                	fwd.onDrag = true;
					fwd.onPress = true;
					fwd.onScroll = true;
					fwd.target = dragg.gameObject;
				}
			}
            m_itemsList.Add(item);

			itemsIndex++;

            item.transform.parent = m_items.transform;
            item.transform.localPosition = new Vector3(currentY, currentX, 0);
            item.transform.localScale = Vector3.one;

			item.Show(achievement.IsComplete, i* 0.1f);

            // Dropping the clone's own UIPanel leaves its widgets under the items panel.
            Destroy(item.GetComponent<UIPanel>());
            
            currentX -= 140;

            // Panel width grows only after a full column: seven items give two full columns and
            // 1100 + 2 × 550 = 2200.
            if (itemsIndex >= 3)
            {
                currentY += 455;
                finalPanelSize += 550;
                currentX = startY;
                itemsIndex = 0;
            }

			m_content.transform.FindChild("scroll").gameObject.SetActive(true);
		}

        // Centring the collider at half the width makes it span x from 0 to finalPanelSize.
        BoxCollider colider = (BoxCollider)dragg.collider;
        Vector3 colCenter = colider.center;
        colCenter.x = finalPanelSize / 2f;
        colider.center = colCenter;

        Vector3 colSize = colider.size;
        colSize.x = finalPanelSize;
        colider.size = colSize;

        // Scrolls the panel back to its start after the contents change.
        m_dragPanel.ResetPosition();
        
        // Searches inactive children too and plays the first TweenPosition found on the
        // achievements button.
        m_achievementsBtn.GetComponentsInChildren<TweenPosition>(true)[0].Play(true);
    }
    

	private void HideAchievements()
	{
		foreach(AchievementItem item in m_itemsList)
		{
			item.Hide();
		}

		m_content.transform.FindChild("scroll").gameObject.SetActive(false);
	}

	#endregion

	#region Events
	void OnAchievementsClick()
	{
		SelectButton(m_achievementsBtn);
		// The grid is rebuilt on every click, before missions are hidden.
		PopulateAchievements();
		HideMissions();
	}

	void OnMissionsClick()
	{
		SelectButton(m_missionsBtn);
		ShowMissions();
		HideAchievements();
	}
	#endregion
}
