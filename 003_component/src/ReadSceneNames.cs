/*
 * Exposes a serialized scene name array statically through the most recently awakened instance.
 */
using UnityEngine;

public class ReadSceneNames : MonoBehaviour 
{
    [SerializeField]
    private string[] m_scenes;
    
    static ReadSceneNames _instance;
    private void Awake()
    {
        _instance = this;
    }

    public static string[] Scenes
    {
        get
        {  
            return _instance.m_scenes;
        }
    }
}
