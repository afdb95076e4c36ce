using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays the game's effects where things happen (hits, deaths, heals, pick-ups, the touch
/// feedbacks) from the pool of effects, and its sounds; it also holds the touch-drag gizmo and the
/// egg that enemies hatch from.
/// </summary>
public class EffectView : OmniverseEntity
{
	/// <summary>
	/// The effect played for a type.
	/// </summary>
	[Serializable]
	public class Entry
	{
		public EffectType Type;
		public GameEffect Prefab;
	}

	#region Variables
	public List<Entry> Effects = new List<Entry>();

	public GameEffect LeaderFeedbackEffect;
	public GameEffect MovementFeedbackEffect;
	public GameEffect PickCreditEffect;
	public GameEffect PickHpEffect;
	public GameEffect PickManaEffect;

	public TouchDragGizmo TouchDragGizmo;

	/// <summary>
	/// The egg that a spawning enemy hatches from.
	/// </summary>
	public GameEntity SpawnEgg;
	#endregion

	#region Methods
	/// <summary>
	/// Plays the effect of the type at p_position; a type with no effect plays nothing.
	/// </summary>
	public void Play(EffectType p_type, Vector3 p_position)
	{
		Entry entry = Effects.Find(e => e.Type == p_type);
		if (entry != null)
		{
			Play(entry.Prefab, p_position);
		}
	}

	public void GenericHit(Vector3 p_position)
	{
		Play(EffectType.EnemyHit, p_position);
	}

	public void PlayerWeakHit(Vector3 p_position)
	{
		Play(EffectType.PlayerWeakHit, p_position);
	}

	public void PlayerMediumHit(Vector3 p_position)
	{
		Play(EffectType.PlayerMediumHit, p_position);
	}

	public void PlayerStrongHit(Vector3 p_position)
	{
		Play(EffectType.PlayerStrongHit, p_position);
	}

	public void PlayerAreaHit(Vector3 p_position)
	{
		Play(EffectType.AreaAttack, p_position);
	}

	/// <summary>
	/// Marks the hero who has just taken the lead.
	/// </summary>
	public void LeaderFeedback(Vector3 p_position)
	{
		Play(LeaderFeedbackEffect, p_position);
	}

	/// <summary>
	/// Marks the spot a hero was sent to.
	/// </summary>
	public void MovementFeedback(Vector3 p_position)
	{
		Play(MovementFeedbackEffect, p_position);
	}

	public void PickCredit(Vector3 p_position)
	{
		Play(PickCreditEffect, p_position);
	}

	public void PickHp(Vector3 p_position)
	{
		Play(PickHpEffect, p_position);
	}

	public void PickMana(Vector3 p_position)
	{
		Play(PickManaEffect, p_position);
	}

	/// <summary>
	/// The flash of a transformation, on Ben or the alien he leaves.
	/// </summary>
	public void MorphStart(Ben10Actor p_actor)
	{
		Play(EffectType.Morph, p_actor.transform.position);
	}

	/// <summary>
	/// Plays the clip once at p_volume on this object's AudioSource.
	/// </summary>
	public void PlaySound(AudioClip p_clip, float p_volume = 1f)
	{
		if (p_clip == null) return;

		AudioSource source = audio;
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		source.PlayOneShot(p_clip, p_volume);
	}

	/// <summary>
	/// Takes an instance of the effect from the pool and starts it at p_position, under this view.
	/// </summary>
	private void Play(GameEffect p_prefab, Vector3 p_position)
	{
		if (p_prefab == null) return;

		GameEffect effect = GameEffectPool.instance.GetEffect<GameEffect>(p_prefab, false);
		effect.transform.parent = transform;
		effect.transform.position = p_position;
		effect.gameObject.SetActive(true);
	}
	#endregion
}
