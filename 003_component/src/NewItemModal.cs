/*
 * Shows a short card reveal for a newly gained item. Show loads the texture named by the sprite,
 * restarts the scale and alpha tweens, and turns on one particle effect chosen by card type. It
 * then schedules a type-specific sound at one second and Hide at 2.8 seconds. Hide releases the
 * loaded texture and defers Deactivate. Deactivate switches off every particle effect, disables
 * the object and hides the shared background that Update keeps forcing on while the modal is
 * active.
 */
using UnityEngine;

public class NewItemModal : OmniverseEntity
{
	/// <summary>
	/// Every accessor re-finds its object from this transform on each use.
	/// </summary>
	private UIAnchor m_anchor { get { return transform.GetComponent<UIAnchor>(); } }
	private UIPanel m_content { get { return transform.FindChild("content").GetComponent<UIPanel>(); } }    
    private TweenScale m_scale { get { return m_content.GetComponent<TweenScale>(); } }     
    private UIPanel m_card { get { return m_content.transform.FindChild("card_item").GetComponent<UIPanel>(); } } 
    private TweenAlpha m_alpha { get { return m_card.GetComponent<TweenAlpha>(); } } 
    private UISprite m_image { get { return m_card.transform.FindChild("img").GetComponent<UISprite>(); } }
	private UITexture m_texture { get { return m_card.transform.FindChild("texture").GetComponent<UITexture>(); } }
	private UILabel m_count { get { return m_card.transform.FindChild("count").GetComponent<UILabel>(); } }	

    [SerializeField] private AudioClip m_alienFx;
	[SerializeField] private AudioClip m_prototoolFx;

    private GameCardType m_type;
	
	/// <summary>
	/// Chosen in Show and read by PlayAudio one second later. It is null for collectables, so they
	/// play no sound.
	/// </summary>
	private AudioClip m_audioToPlay;
	
	void Start()
	{
		m_anchor.uiCamera = UICamera.mainCamera;
        transform.localPosition = new Vector3( 0,0,-400 );
        // The content starts collapsed at scale (0.001, 0.1, 1).
        m_content.transform.localScale = new Vector3( 0.001f, 0.1f, 1 );
	}

    void Update()
    {        
        // Update runs only while this object is active, so the shared background is turned back on
        // each frame for as long as the modal is showing.
        application.UI.Modal.ShowBackground( true );      
    }

    public void Show( string p_sprite, GameCardType p_type, int p_count = -1 )
    {
        m_type = p_type;

        transform.gameObject.SetActive( true );

        application.UI.Modal.ShowBackground(true);

        m_image.spriteName = p_sprite;
		// The texture is loaded by the same name as the sprite. If no Texture has that name, the
		// cast gives null.
		m_texture.mainTexture = Resources.Load(p_sprite, typeof(Texture)) as Texture;
        // Resetting before Play restarts both tweens from their beginning, even when Show is
        // called again during an earlier reveal.
        m_scale.Reset(); 
        m_alpha.Reset();
        m_alpha.Play(true);
        m_scale.Play(true);
        
        // Any type other than Alien or Collectable falls to the weapon particle and the prototool
        // sound.
        if( p_type == GameCardType.Alien )
        {
            m_content.transform.FindChild("new_alien_particle").gameObject.SetActive( true );
            m_audioToPlay = m_alienFx;
        }
        else if( p_type == GameCardType.Collectable )
        {
            m_content.transform.FindChild("gem_particle").gameObject.SetActive( true );
            m_audioToPlay = null;
        }
        else
        {
            m_content.transform.FindChild("new_weapon_particle").gameObject.SetActive( true );
            m_audioToPlay = m_prototoolFx;
        }

        // A negative count clears the label: the default -1 gives "", while 3 gives "3".
        if( p_count < 0 )
            m_count.text = string.Empty;
        else
            m_count.text = p_count.ToString();

        // PlayAudio is not cancelled, so two Shows within one second schedule two sounds, both
        // using the last chosen clip. Hide, in contrast, is cancelled first, so a repeated Show
        // restarts the 2.8-second timer instead of adding a second Hide.
        Invoke("PlayAudio", 1);
        CancelInvoke("Hide");
        Invoke( "Hide", 2.8f );
    }

	void PlayAudio()
	{
		if( m_audioToPlay == null )
			return;
		
        NGUITools.PlaySound( m_audioToPlay );
	}
	
    public void Hide()
    {
		// Deactivate is scheduled with Invoke rather than called directly. Cancelling first keeps
		// at most one call pending.
		CancelInvoke("Deactivate");
        Invoke( "Deactivate", 0 );
		
		// The texture is detached from the UITexture before it is unloaded. The next Show loads it
		// again with Resources.Load.
		Texture t = m_texture.mainTexture;
		m_texture.mainTexture = null;
		Resources.UnloadAsset( t );
    }

    private void Deactivate()
    {
        // All card particles are turned off here before the object itself is disabled.
        m_content.transform.FindChild("new_alien_particle").gameObject.SetActive( false );
        m_content.transform.FindChild("gem_particle").gameObject.SetActive( false );
        m_content.transform.FindChild("new_weapon_particle").gameObject.SetActive( false );
        // Disabling the object stops Update, which would otherwise turn the background back on.
        // Only then is the background hidden.
        transform.gameObject.SetActive( false );
        application.UI.Modal.ShowBackground( false );
    }


}
