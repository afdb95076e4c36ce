/*
 * Drives a pickup that is launched with an impulse, may expire after DestroyTime and is collected
 * by a touch or hold over its child touch collider. Collecting plays a pickup effect, credits the
 * profile with gems or credits and destroys the object. Subclasses override Start, FixedUpdate and
 * Collect and call these base versions.
 */
using UnityEngine;
public class GameItem : OmniverseEntity, TouchReceiver.IHandler, System.IComparable<TouchReceiver.IHandler>
{
	public enum ItemType
	{
		Gem,
		HpOrb,
		ManaOrb,
		CorruptedData
	}
	public ItemType Type;
	public Vector3 Direction;
	public float DestroyTime;
	//Internal timers
	private float m_destroyTimer = 0f;
	private TouchCollider m_touchCollider;
    #region Unity_Events
    protected virtual void Start()
    {
		// Before the tutorial is played, gems and corrupted data have x and z zeroed, so they pop
		// straight up.
		if (application
            && application.Controller 
            && application.Controller.Profile 
            && application.Controller.Profile.Data
            && !application.Controller.Profile.Data.PlayedRPTutorial)
		{
			if (this.Type == ItemType.Gem || this.Type == ItemType.CorruptedData)
			{
				Direction.x = 0;
				Direction.z = 0;
			}
		}
		rigidbody.AddForce(Direction, ForceMode.Impulse);
	}
    protected virtual void FixedUpdate ()
	{	
		// Same tutorial check as Start: such items skip the expiry timer and never time out.
		if (application
            && application.Controller
            && application.Controller.Profile 
            && application.Controller.Profile.Data
            && !application.Controller.Profile.Data.PlayedRPTutorial)
		{
			if (this.Type == ItemType.Gem || this.Type == ItemType.CorruptedData)
			{
				return;
			}
		}
		//Check if it's necessary to destroy it
		if(DestroyTime > 0f)
		{
			// With DestroyTime 5, the item is destroyed on the first step after more than 5 s have
			// built up. A value of zero or less keeps it forever.
			m_destroyTimer += Time.deltaTime;
			if(m_destroyTimer > DestroyTime)
			{
				Destroy(gameObject);
			}
		}
	}
	#endregion
	protected virtual void Collect (int p_amount = 1, bool p_magnet = false)
	{
		// Magnet pickups skip the focus call. Every type except Gem is counted as credits.
		if (!p_magnet)
			application.Game.Player.Focus.IsCollecting();
		if (Type != ItemType.Gem)
		{
			application.Game.Environment.Effect.PickCredit(transform.position);
			application.Controller.Profile.OnCreditCollect(p_amount);
		}
		else
		{
			application.Game.Environment.Effect.PickCredit(transform.position);
			application.Controller.Profile.OnGemCollect(p_amount);
		}
		Destroy(gameObject);
	}
	#region Touch_Methods_IMPLEMENTATION
	public void OnTouchDown (Vector2 p_position)
	{
        if (application.UI != null)
        {
            // Skip this collect if it is hover the UI
            if (application.UI.IsMouseOver)
                return;
        }
		//Check the collider
		if (TouchCollider == null)
			return;
		
		if (TouchCollider.IsTargeted(p_position))
			Collect();
	}

	public void OnHold(Vector2 p_firstPosition, Vector2 p_position)
	{
        if (application.UI != null)
        {
            // Skip this collect if it is hover the UI
            if (application.UI.IsMouseOver)
                return;
        }
		//Check the collider
		if (TouchCollider == null)
			return;
		
		//Collect it
		if (TouchCollider.IsTargeted(p_position))
			Collect();
	}

	public void OnTouchUp (System.Collections.Generic.List<Vector2> p_gestures)
	{	}
	#endregion
	#region IComparable_IMPLEMENTATION
	/// <summary>
	/// Equal priorities compare as 0. Otherwise the higher priority sorts after the lower one.
	/// </summary>
	int System.IComparable<TouchReceiver.IHandler>.CompareTo (TouchReceiver.IHandler y)
	{
		if (this.Priority == y.Priority)
			return 0;
		if (this.Priority > y.Priority)
			return 1;
		return -1;
	}	
	#endregion
	
	#region Properties
	public TouchCollider TouchCollider
	{
		get{
			// Looked up on first use and cached. If no child collider is found, the search runs
			// again on every call.
			if(m_touchCollider == null)
			{
				m_touchCollider = GetComponentInChildren<TouchCollider>();
			}
			return m_touchCollider;
		}
	}
	//Priority queueing
	private int m_Priority;
	public int Priority {
		get {
			return m_Priority;
		}
		set {
			m_Priority = value;
		}
	}
	#endregion
}
