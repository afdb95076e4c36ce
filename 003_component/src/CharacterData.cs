/*
 * Derives a character's stats from its Level by sampling one inspector curve per stat, and
 * converts between experience and level using the keys of the XP curve. Each stat property
 * evaluates its curve at Level, while the Max variants evaluate it at level 25. The asset also
 * holds the character's attack list and picks attacks from it at random or by type.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterData : ScriptableObject
{
    /// <summary>
    /// Each curve maps level (key time) to a stat value; the default curves run from level 1 to
    /// level 25.
    /// </summary>
    [SerializeField]
    internal AnimationCurve m_massCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(25, 1));
    [SerializeField]
    internal AnimationCurve m_healthCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(25, 10));
    [SerializeField]
    internal AnimationCurve m_manaCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(25, 10));
    [SerializeField]
    internal AnimationCurve m_speedCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(25, 10));
    [SerializeField]
    internal AnimationCurve m_defenseCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(25, 10));
    [SerializeField]
    internal AnimationCurve m_strengthCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(25, 10));
    [SerializeField]
    internal AnimationCurve m_xpCurve = new AnimationCurve(new Keyframe(1, 1), new Keyframe(25, 10) );
    
    public int Level;

	public float Mass { get { return m_massCurve.Evaluate(Level); } }
	/// <summary>
	/// Evaluates at the fixed level 25, whatever keys the asset's curve defines.
	/// </summary>
	public float MaxMass { get { return m_massCurve.Evaluate(25); } }
	public float Health { get { return m_healthCurve.Evaluate(Level); } }
	public float MaxHealth { get { return m_healthCurve.Evaluate(25); } }
	public float Mana { get { return m_manaCurve.Evaluate(Level); } }
	public float MaxMana { get { return m_manaCurve.Evaluate(25); } }
	public float Speed { get { return m_speedCurve.Evaluate(Level); } }
	public float MaxSpeed { get { return m_speedCurve.Evaluate(25); } }
	public float Defense { get { return m_defenseCurve.Evaluate(Level); } }
	public float MaxDefense { get { return m_defenseCurve.Evaluate(25); } }
	public float Strength { get { return m_strengthCurve.Evaluate(Level); } }
	public float MaxStrength { get { return m_strengthCurve.Evaluate(25); } }
	public float XP { get { return m_xpCurve.Evaluate(Level); } }

	public List<AttackData> AttackList;
    /// <summary>
    /// Cached copy of the XP curve's keys, filled on first use, so later edits to m_xpCurve are not
    /// seen here.
    /// </summary>
    private Keyframe[] _xpKeys;

    private Keyframe[] m_xpKeys
    {
        get 
        {
            if (_xpKeys == null)
            {
                _xpKeys = m_xpCurve.keys;
            }

            return _xpKeys;
        }
    }
	public AttackData GetRandomAttack()
	{
		// With int bounds, Random.Range excludes the maximum, so the index stays below Count.
		int l_index = Random.Range(0, AttackList.Count);
		return AttackList[l_index];
	}
	
	public AttackData GetAttack(AttackType p_type)
	{
		// Returns the first attack of the given type, or null if none matches.
		return AttackList.Find(it=>it.Type == p_type);
	}

    /// <summary>
    /// Walks the XP keys in order and keeps the time of the last key whose value does not exceed
    /// p_xp. This relies on key values rising with time, because the scan stops at the first larger
    /// value. With the default keys (1,1) and (25,10), 5 XP gives level 1 and 10 XP gives level 25;
    /// any XP below the first value returns 1.
    /// </summary>
    public int GetLevelByXp(double p_xp)
    {
        int level = 1;
        for (int i = 0; i < m_xpKeys.Length; i++)
        {
            Keyframe key = m_xpKeys[i];
            if (key.value > p_xp) break;
            level = (int)key.time;
        }
        return level;
    }
	
	/// <summary>
	/// Returns the XP value of the key whose time equals p_level exactly; a level that falls
	/// between keys returns 0.
	/// </summary>
	public double GetXPByLevel(int p_level)
	{
        for (int i = 0; i < m_xpKeys.Length; i++)
        {
            Keyframe key = m_xpKeys[i];
            if (key.time == p_level) return key.value;
        }
        return 0;
	}
}
