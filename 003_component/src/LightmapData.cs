/*
 * Stores a color preset and a serialized list of scene objects, each carrying flags for
 * lightmapping, light probes and realtime lighting, exposed through plain property wrappers.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LightmapData : MonoBehaviour 
{
    // Serialized
    public ColorPreset colorPreset;
    public List<SceneItem> objects = new List<SceneItem>();
}

/// <summary>
/// Serializable lets Unity save each entry inline in the objects list, while SerializeField saves
/// the private fields that the properties wrap.
/// </summary>
[Serializable]
public class SceneItem
{
    // Serialized
    [SerializeField]
    private GameObject m_gameObject;
    [SerializeField]
    private bool m_lightmapEnabled;
    [SerializeField]
    private bool m_probesEnabled;
    [SerializeField]
    private bool m_realtimeEnabled;
    
    // Properties
    public GameObject gameObject
    {
        get { return m_gameObject;      }
        set { m_gameObject = value;     }
    }
    
    public bool lightmapEnabled 
    {
        get { return m_lightmapEnabled; }
        set { m_lightmapEnabled = value; }
    }
    
    public bool probesEnabled 
    {
        get { return m_probesEnabled; }
        set { m_probesEnabled = value; }
    }
    
    public bool realtimeEnabled 
    {
        get { return m_realtimeEnabled; }
        set { m_realtimeEnabled = value; }
    }
}
