using UnityEngine;
using System.Collections;

/// <summary>
/// Cycles the material's main texture through a grid of tiles, one step per frame interval.
/// </summary>
[AddComponentMenu("Effects/Animate Tiled Texture")]
class AnimateTiledTexture : MonoBehaviour 
{
	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;
	
	// Position of the current frame in the tile grid
	private int index = 0;
	
    /// <summary>
    /// Shared by every instance, so only one coroutine runs at a time, and disabling any instance
    /// stops it.
    /// </summary>
    private static bool m_running = false;
	
    public void Start ()
    {
        if (!m_running)
            StartCoroutine (UpdateTiling());
        
        // Size of every tile
        Vector2 size = new Vector2 (1.0f / columns, 1.0f / rows);
        
        // Set the size of the texture
        this.renderer.sharedMaterial.SetTextureScale ("_MainTex", size);
    }

    void OnDisable ()
    {
        m_running = false;
    }

    public IEnumerator UpdateTiling ()
    {
        m_running = true;
        while(m_running)
        {
            // Move to the next index
            index++;
            if (index >= rows * columns)
                index = 0;
        
            // Split into x and y indexes
            Vector2 offset = new Vector2 ((float)(index / rows) / columns, (float)index / rows - index / rows);
            // Apply the new offset
            this.renderer.sharedMaterial.SetTextureOffset ("_MainTex", offset);
            
            // At 10 frames per second each tile shows for 0.1 seconds.
            yield return new WaitForSeconds (1.0f / framesPerSecond);
        }
    }
}
