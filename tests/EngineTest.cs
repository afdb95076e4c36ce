using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine state, with the prefs in a new temporary folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
	readonly string m_prefs;

	protected EngineTest()
	{
		m_prefs = Path.Combine(Path.GetTempPath(), "omniverse-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS_DIR", m_prefs);
		Engine.Reset();
		// The game keeps the store's prices in a static table, which outlives a test.
		OmniversePurchaseController.Prices.Clear();
	}

	/// <summary>
	/// Runs frames of a thirtieth of a second.
	/// </summary>
	protected static void Frames(int p_count, float p_deltaTime = 1f / 30f)
	{
		for (int i = 0; i < p_count; i++) Engine.Frame(p_deltaTime);
	}

	/// <summary>
	/// Boots the game as the host does and runs frames until the title scene has loaded.
	/// </summary>
	protected static void Boot()
	{
		Program.Boot();
		Frames(5);
	}

	/// <summary>
	/// The child of p_root at the slash-separated p_path, made where missing.
	/// </summary>
	protected static GameObject Node(GameObject p_root, string p_path)
	{
		Transform current = p_root.transform;
		foreach (string name in p_path.Split('/'))
		{
			Transform child = current.FindChild(name);
			if (child == null)
			{
				child = new GameObject(name).transform;
				child.parent = current;
				child.localPosition = Vector3.zero;
				child.gameObject.layer = current.gameObject.layer;
			}
			current = child;
		}
		return current.gameObject;
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(m_prefs)) Directory.Delete(m_prefs, true);
	}
}
