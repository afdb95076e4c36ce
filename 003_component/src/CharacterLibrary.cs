/*
 * Maps character types to actor assets kept in a list indexed by the enum value minus one, so enum
 * value 1 uses slot 0. A static accessor loads one shared library from Resources on first use. The
 * instance Get falls back to loading a prefab named after the enum member when the slot is empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class CharacterLibrary : ScriptableObject
{
	public List<CharacterActor> Characters;

    private static CharacterLibrary m_instance;
    public static CharacterActor GetCharacterActor(CharacterType p_id)
    {
        if (m_instance == null)
            m_instance = Resources.Load("characterLibrary_fire") as CharacterLibrary;

        return m_instance.Characters[((int)p_id) - 1];
    }

    public T Get<T>(CharacterType p_id) where T : CharacterActor
    {
        Object asset = Characters[( (int)p_id ) - 1];
        if (asset == null)
        {
            GameObject prefab = Resources.Load(p_id.ToString()) as GameObject;
            if(!prefab) Debug.LogError("[CharacterLibrary] Tried to load " + p_id.ToString() + " but failed!");
            else asset = prefab.GetComponent<CharacterActor>();
        }

        return asset as T;
    }
}
