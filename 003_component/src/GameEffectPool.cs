using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the instances of effects and projectiles that have been used, to give them out again
/// instead of making new ones. Each instance it makes carries a GameEffectPoolPointer back to its
/// prefab. The pool of the scene is made on first use.
/// </summary>
public class GameEffectPool : MonoBehaviour
{
	#region Variables
	private static GameEffectPool s_instance;

	/// <summary>
	/// The free instances of each prefab.
	/// </summary>
	private Dictionary<Object, Stack<Component>> m_free = new Dictionary<Object, Stack<Component>>();
	#endregion

	#region Properties
	public static GameEffectPool instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<GameEffectPool>();
			}
			if (s_instance == null)
			{
				s_instance = new GameObject("GameEffectPool").AddComponent<GameEffectPool>();
			}
			return s_instance;
		}
	}
	#endregion

	#region Methods
	/// <summary>
	/// A free instance of p_prefab, or a new one, active or not as p_active says.
	/// </summary>
	public T GetEffect<T>(T p_prefab, bool p_active) where T : Component
	{
		T effect = null;
		Stack<Component> free;
		if (m_free.TryGetValue(p_prefab, out free))
		{
			// Instances destroyed while free compare equal to null and are passed over.
			while (effect == null && free.Count > 0)
			{
				effect = free.Pop() as T;
			}
		}

		if (effect == null)
		{
			effect = (T)Instantiate(p_prefab);
			effect.gameObject.AddComponent<GameEffectPoolPointer>().Prefab = p_prefab;
		}

		effect.gameObject.SetActive(p_active);
		return effect;
	}

	/// <summary>
	/// Takes the instance back, inactive, under the pool; one that the pool did not make is
	/// destroyed.
	/// </summary>
	public void FreeEffect<T>(T p_effect) where T : Component
	{
		if (p_effect == null) return;

		GameEffectPoolPointer pointer = p_effect.GetComponent<GameEffectPoolPointer>();
		if (pointer == null)
		{
			Destroy(p_effect.gameObject);
			return;
		}

		Stack<Component> free;
		if (!m_free.TryGetValue(pointer.Prefab, out free))
		{
			free = new Stack<Component>();
			m_free[pointer.Prefab] = free;
		}
		if (free.Contains(p_effect)) return;

		p_effect.gameObject.SetActive(false);
		p_effect.transform.parent = transform;
		free.Push(p_effect);
	}
	#endregion
}
