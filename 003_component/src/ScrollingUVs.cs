/*
 * Scrolls a texture offset on one of the renderer's materials every frame, either accumulating at
 * a fixed rate or, per chosen axis, swinging on a sine wave scaled by an amplitude clamped to
 * 0..1.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour 
{
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;
	
    public int materialIndex;

    public bool pingPongX;
    public bool pingPongY;
    public Vector2 maxAmplitude;

    Vector2 angle = Vector2.zero;

    Material[] materials;
	
	// Use this for initialization
    void Start() 
    {
        maxAmplitude = new Vector2(Mathf.Clamp(maxAmplitude.x, 0.0f, 1.0f), Mathf.Clamp(maxAmplitude.y, 0.0f, 1.0f));
        // The materials property gives this renderer its own copies, so scrolling leaves the
        // shared material unchanged.
        materials = renderer.materials; 
    }
	
	// Update is called once per frame
    void LateUpdate()
    {
        if ( pingPongX || pingPongY )
        {
            angle += uvAnimationRate * Time.deltaTime;
            // Example: rate x of 1 and amplitude x of 0.5 swing the x offset between -0.5 and 0.5
            // every 6.28 seconds; a non-pingpong axis just uses the accumulated angle.
            uvOffset = new Vector2( 
                pingPongX ? Mathf.Sin(angle.x) * maxAmplitude.x : angle.x, 
                pingPongY ? Mathf.Sin(angle.y) * maxAmplitude.y : angle.y );
        }
        else
        {
            uvOffset += uvAnimationRate * Time.deltaTime;
        }
        if( renderer.enabled ) 
            materials[materialIndex].SetTextureOffset( textureName, uvOffset );
    }
}
