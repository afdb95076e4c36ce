/*
 * Runs a chest that shows a darkened light copy until it is opened, then swaps to its own heavy
 * model. Start instantiates LightChestPrefab, places it at the Dummy_Chest model's local position
 * and calls OnEnable. OnEnable starts a coroutine that keeps a per-chest material copy black and
 * hides the heavy model. Activate undoes this, notifies the achievement system and plays
 * OpenAnimation. Deliver spawns loot, runs the completion actions and removes the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chest : ActionEntity
{
    public AnimationClip OpenAnimation;
        
    [SerializeField]
    public GameLoot Loot;

    public List<GameAction> CompleteActionList;

    public Transform LightChestPrefab;

    /// <summary>
    /// The light copy is created in Start. The heavy Dummy_Chest model is looked up under this
    /// object or under its chest child.
    /// </summary>
    Transform m_lightChest;
    Transform m_heavyChest;

    bool m_avoidPlayer;
    /// <summary>
    /// Set once the focused player targets this chest, so TargetChest is notified once per
    /// targeting. It is cleared when the target moves elsewhere.
    /// </summary>
    bool m_tappedMe;

    public void EnableAvoidPlayer()
    {
        m_avoidPlayer = true;
    }

    public void DisableAvoidPlayer()
    {
        m_avoidPlayer = false;
    }

    IEnumerator DeactivateLater()
    {
        yield return null;
        yield return null;
        m_heavyChest.gameObject.SetActive(false);
    }
    
    IEnumerator MakeItBlack()
    {
        Renderer lightChestRenderer = m_lightChest.gameObject.GetComponentInChildrenIncludeDisabled<Renderer>();
        // Clones the material so the black tint below changes only this chest's copy, not the
        // shared original.
        lightChestRenderer.sharedMaterial = Instantiate(lightChestRenderer.sharedMaterial) as Material;
        while (true)
        {
            lightChestRenderer.sharedMaterial.SetColor("_AdditiveColor", Color.black);
            yield return null;
        }
    }

    void OnEnable()
    {
        // Before Start has found the heavy model this does nothing, so Start calls OnEnable itself
        // once setup is done.
        if (!m_heavyChest)
            return;
        StartCoroutine(MakeItBlack());
        m_heavyChest.gameObject.SetActive(false);
    }

    void Start()
    {
        m_lightChest = Instantiate(LightChestPrefab) as Transform;
        if (transform.FindChild("Dummy_Chest"))
        {
            m_lightChest.parent = transform;
            m_heavyChest = transform.FindChild("Dummy_Chest");
        }
        else
        {
            m_lightChest.parent = transform.FindChild("chest");
            m_heavyChest = transform.FindChild("chest/Dummy_Chest");
        }

        m_lightChest.localPosition = m_heavyChest.localPosition;
        m_lightChest.localRotation = Quaternion.identity;
        OnEnable();

        transform.gameObject.AddComponent<FramePlayerTarget>();
    }

    public override void Activate()
    {
		// Destroys the shared material on the light chest's first renderer, where MakeItBlack
		// places its per-chest copy.
		if (m_lightChest && m_lightChest.GetComponentInChildren<Renderer>())
		{
			Destroy(m_lightChest.GetComponentInChildren<Renderer>().sharedMaterial);
		}
        
        StopAllCoroutines();
        StartCoroutine(ToggleVisibleChests());
        application.Controller.Achievement.Notify(GameEventType.OpenChest);

        PlayAnimation(OpenAnimation, false, 0.1f);
    }

    IEnumerator ToggleVisibleChests()
    {
        // Shows the heavy model first and hides the light copy a frame later, so one of them is
        // visible on every frame.
        m_heavyChest.gameObject.SetActive(true);
        yield return null;
        m_lightChest.gameObject.SetActive(false);
    }

    IEnumerator EnsureImDisabled(GameObject p_chest)
    {
        yield return new WaitForSeconds(10);
        p_chest.SetActive( false );
    }

    void Update()
    {        
        if (m_avoidPlayer)
        {
            application.Game.Player.Ben10.AvoidArea(transform.position, 1.5f);
            application.Game.Player.Rook.AvoidArea(transform.position, 1.5f);
        }

        if ( application.Game.Player.Focus != null )
        {
            if ( !m_tappedMe && application.Game.Player.Focus.Target == transform )
            {
                m_tappedMe = true;
                application.Controller.Achievement.Notify(GameEventType.TargetChest);
            }
            else if ( application.Game.Player.Focus.Target != transform )
            {
                m_tappedMe = false;
            }
        }
    }

    public void Deliver()
    {
        if (Loot == null)
        {
            // Without an assigned GameLoot, the first one under the chest's parent is used; if
            // none is found, no loot is generated.
            Loot = transform.parent.GetComponentInChildren<GameLoot>();
        }

        // Loot
        if (Loot != null)
        {
            // Loot appears one unit away from the chest on each axis.
            Loot.transform.position = transform.position + Vector3.one;
            Loot.Generate();
        }

        // Complete actions
        foreach (GameAction da in CompleteActionList)
        {
            // A null entry is skipped with a warning.
            if (da == null)
            {
                Debug.LogWarning(name + "> CompleteActionList has an empty value.");
                continue;
            }

            da.Run();
        }

        // Destroying the component stops its own coroutines, so the application hides the object
        // after 10 seconds.
        Destroy(this); // remove this component, not the entire object.
        application.StartCoroutine(EnsureImDisabled(gameObject));
    }
}
