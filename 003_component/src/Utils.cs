/*
 * Static helpers for component and transform searches, delayed calls and list randomization.
 * Delayed calls run as coroutines on a given owner or on a lazily created hidden object kept
 * across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Utils : MonoBehaviour
{
	// Members
	static Utils m_instance;
	
	// Properties
	static Utils Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new GameObject("__Utils_proxy").AddComponent<Utils>();
				GameObject.DontDestroyOnLoad(m_instance);
			}
			return m_instance;
		}
	}

	// Objects
	private static void GetComponentsInChildrenIncludeDisabled_step<T>(GameObject go, List<T> list) where T : Component
	{
		// Depth-first, each node before its children; GetComponent also finds components on
		// inactive objects, which is what lets disabled ones be included.
		T t = go.GetComponent<T>();
		if (t)
			list.Add(t);
		
		foreach (Transform child in go.transform)
		{
			GetComponentsInChildrenIncludeDisabled_step<T>(child.gameObject, list);
		}
	}
	
	public static List<T> GetComponentsInChildrenIncludeDisabled<T>(GameObject obj) where T : Component
	{
		List<T> ret = new List<T>();
		GetComponentsInChildrenIncludeDisabled_step(obj, ret);
		return ret;
	}
	
	public static T GetComponentInChildrenIncludeDisabled<T>(GameObject obj) where T : Component
	{
		List<T>list = GetComponentsInChildrenIncludeDisabled<T>(obj);
		return list[0];
	}
	
	public static bool IsAncestor(Transform p_obj, Transform p_ancestor)
	{
		// The walk starts at p_obj itself, so an object counts as its own ancestor.
		for (var t = p_obj;
		     t != null;
		     t = t.parent)
		{
			if (t == p_ancestor) return true;
		}
		return false;
	}
	
	// Coroutines
	public delegate void InvokeLaterFunc();
	static IEnumerator InvokeLaterCR(float p_time, InvokeLaterFunc p_func)
	{
		yield return new WaitForSeconds(p_time);
		p_func();
	}
	/// <summary>
	/// The delayed call is dropped if the owner is destroyed or its object deactivated, since its
	/// coroutines stop.
	/// </summary>
	public static void InvokeLater(MonoBehaviour p_owner, float p_time, InvokeLaterFunc p_func)
	{
		p_owner.StartCoroutine(InvokeLaterCR(p_time, p_func));
	}
	public static void InvokeLater(float p_time, InvokeLaterFunc p_func)
	{
		InvokeLater(Instance, p_time, p_func);
	}
	
	// Transform
	public static Transform FindBone(Transform p_target, string p_name)
	{
		if (p_target.name == p_name) return p_target;
		for (int i = 0; i < p_target.childCount; ++i)
		{
			Transform child = p_target.GetChild(i);
			Transform bone = FindBone(child, p_name);
			if (bone != null) return bone;
		}
		return null;
	}
	
	// Misc
	public static T RandomElement<T>(List<T> p_list)
	{
		// The integer Range excludes its upper bound, so any index from 0 to Count - 1 can be
		// picked.
		return p_list[UnityEngine.Random.Range(0, p_list.Count)];
	}
	
	public static void Shuffle<T>(List<T> p_list)
	{
		// Each entry swaps with a random one at or before it, so every order is equally likely.
		for (int i = p_list.Count - 1; i > 0; i--)
		{
			// Range(0, i + 1) includes i, so an entry may stay where it is; for i = 3, j is one of
			// 0 to 3.
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = p_list[i];
			p_list[i] = p_list[j];
			p_list[j] = tmp;
		}
	}
	
}
