using UnityEngine;
using jaldatec.component;

/// <summary>
/// Base of the game's scripts: an Entity (it dispatches events to listeners added by type) that
/// reaches the shared application, resolves its references through Assert and logs.
/// </summary>
public class OmniverseEntity : Entity
{
	#region Variables
	/// <summary>
	/// The application entity, set by OmniverseApplication.Awake.
	/// </summary>
	public static OmniverseApplication m_application;
	#endregion

	#region Properties
	public OmniverseApplication application
	{
		get { return m_application; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Returns p_current when it is set, else the first active T in the scene. When there is none,
	/// p_create adds one to this object; otherwise the answer is null, logged if p_log is set (the
	/// scenes without a game ask for one every frame).
	/// </summary>
	protected T Assert<T>(T p_current = null, bool p_log = false, bool p_create = false) where T : Component
	{
		if (p_current != null) return p_current;
		T found = FindObjectOfType(typeof(T)) as T;
		if (found != null) return found;
		if (p_create) return gameObject.AddComponent<T>();
		if (p_log) DebugLog(name + "> no " + typeof(T).Name + " found");
		return null;
	}

	/// <summary>
	/// Returns p_current when it is set, else the first T in this object or its active children.
	/// When there is none, p_create adds a child named p_childName that holds a new T; otherwise
	/// the answer is null.
	/// </summary>
	protected T AssertChildren<T>(T p_current = null, bool p_create = false, string p_childName = null) where T : Component
	{
		if (p_current != null) return p_current;
		T found = GetComponentInChildren<T>();
		if (found != null || !p_create) return found;
		// The child is in place before the component is added, so that a lookup made from the
		// component's own Awake finds it.
		GameObject child = new GameObject(p_childName ?? typeof(T).Name);
		child.transform.parent = transform;
		child.transform.localPosition = Vector3.zero;
		return child.AddComponent<T>();
	}

	public void Log(object p_message)
	{
		Debug.Log(p_message);
	}

	public void DebugLog(object p_message)
	{
		Debug.Log(p_message);
	}

	public void LogError(object p_message)
	{
		Debug.LogError(p_message);
	}

	/// <summary>
	/// Destroys this entity's GameObject at the end of the frame.
	/// </summary>
	public virtual void Destroy()
	{
		Destroy(gameObject);
	}
	#endregion
}
