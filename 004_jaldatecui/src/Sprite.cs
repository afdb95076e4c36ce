/*
 * Draws a texture either at once through Graphics.DrawTexture with nine-slice borders, or, when
 * meshEnabled, as a four-vertex quad on a MeshFilter and MeshRenderer that holds its own copy of
 * the material. OnRender reacts to the stack's dirty flags: MATERIAL refreshes borders, pattern
 * offsets and vertex colours, while VERTEX or MATRIX refreshes the pattern and vertex positions.
 * Pattern mode rewrites the UV offset so the texture tiles by size or scrolls by position. In edit
 * mode it also reads slice values from an attached TextureSlice and rebuilds any mesh whose name
 * does not match this instance.
 */
using UnityEngine;
using System;

namespace jaldatec.ui
{
  [Serializable]
  public class Sprite : ContainerObject
  {
    public Sprite() : base() {}

    public MeshFilter filter { get { return m_filter; } }

    public bool meshEnabled
    {
      get { return m_filter != null; } 
      set
      {
        // Disabling destroys the mesh, the filter and the renderer. Edit mode uses
        // DestroyImmediate because Unity's deferred Destroy is not allowed there.
        if( !value )
        {
          if( filter != null )
          {
            if( stage.mode == Stage.Mode.NONE )
            {
              DestroyImmediate( m_filter.sharedMesh );
              DestroyImmediate( m_filter );
            }

            else
            {
              Destroy( m_filter.sharedMesh );
              Destroy( m_filter );
            }
            
            m_filter = null;
          }
 
          if( renderer != null )
          {
            if( stage.mode == Stage.Mode.NONE )
              DestroyImmediate( renderer );

            else
              Destroy( renderer );
          }

          return;
        }

        // Enabling does nothing when a filter already exists. Otherwise it adds both components,
        // copies the material, builds the quad and forces a refresh.
        if( m_filter != null )
          return;

        m_filter = gameObject.AddComponent< MeshFilter >();
        gameObject.AddComponent< MeshRenderer >();

        renderer.sharedMaterial = new Material( material );
        // The renderer holds its own copy of the material, so assigning mainTexture affects only
        // this sprite.
        renderer.sharedMaterial.mainTexture = texture;
 
        BuildMesh();
        ForceRefresh();
      }
    }

    private string m_meshName
    {
      // The name comes from this instance's hash code in hex. In edit mode, OnRender rebuilds any
      // mesh whose name differs, since this instance did not build it.
      get { return "Mesh-" + GetHashCode().ToString( "X" ); }
    }

    private void BuildMesh()
    {
      m_filter.sharedMesh = new Mesh();
      m_filter.sharedMesh.name = m_meshName;

      m_meshVertex = new Vector3[4]
      {
        Vector3.zero,
        Vector3.zero,
        Vector3.zero,
        Vector3.zero
      };

      m_meshColor = new Color[4]
      {
        Color.white,
        Color.white,
        Color.white,
        Color.white
      };

      // Vertex 0 sits at (xMin, yMin) and takes v = 1, so the rect's yMin edge shows the top of
      // the texture.
      m_meshUV = new Vector2[4]
      {
        new Vector2( 0f, 1f ),
        new Vector2( 0f, 0f ),
        new Vector2( 1f, 0f ),
        new Vector2( 1f, 1f )
      };

      // Two triangles, 0-1-2 and 0-2-3, cover the quad.
      m_meshTriangle = new int[6]
      {
        0, 1, 2,
        0, 2, 3
      };

      m_filter.sharedMesh.vertices = m_meshVertex;
      m_filter.sharedMesh.colors = m_meshColor;
      m_filter.sharedMesh.uv = m_meshUV;
      m_filter.sharedMesh.triangles = m_meshTriangle;
    }

    private void UpdateMeshColor()
    {
      m_meshColor[ 0 ] = _stack.color;
      m_meshColor[ 1 ] = _stack.color;
      m_meshColor[ 2 ] = _stack.color;
      m_meshColor[ 3 ] = _stack.color;

      m_filter.sharedMesh.colors = m_meshColor;
    }

    private void UpdateMeshVertex()
    {
      // Depth comes from draw order relative to the parent. For example, order 5 under a parent of
      // order 3 gives z = -1, so later-ordered sprites sit further along negative z.
      float z = order - parent.order - 1;
      z = - ( z * 1f );

      // The local position is reset to zero, so the vertices alone carry placement. They are taken
      // to screen space by the render matrix and then back into this transform's local space.
      Vector3 position = transform.localPosition;
      position.x = 0f;
      position.y = 0f;
      position.z = 0f;
      transform.localPosition = position;

      m_meshVertex[ 0 ].x = _renderRect.xMin;
      m_meshVertex[ 0 ].y = _renderRect.yMin;
      m_meshVertex[ 0 ].z = z;

      m_meshVertex[ 1 ].x = _renderRect.xMin;
      m_meshVertex[ 1 ].y = _renderRect.yMax;
      m_meshVertex[ 1 ].z = z;

      m_meshVertex[ 2 ].x = _renderRect.xMax;
      m_meshVertex[ 2 ].y = _renderRect.yMax;
      m_meshVertex[ 2 ].z = z;

      m_meshVertex[ 3 ].x = _renderRect.xMax;
      m_meshVertex[ 3 ].y = _renderRect.yMin;
      m_meshVertex[ 3 ].z = z;

      Matrix4x4 rmatrix = _stack.render;

      m_meshVertex[ 0 ] = rmatrix.MultiplyPoint( m_meshVertex[ 0 ] );
      m_meshVertex[ 1 ] = rmatrix.MultiplyPoint( m_meshVertex[ 1 ] );
      m_meshVertex[ 2 ] = rmatrix.MultiplyPoint( m_meshVertex[ 2 ] );
      m_meshVertex[ 3 ] = rmatrix.MultiplyPoint( m_meshVertex[ 3 ] );

      Matrix4x4 imatrix = transform.worldToLocalMatrix;

      m_meshVertex[ 0 ] = imatrix.MultiplyPoint( m_meshVertex[ 0 ] );
      m_meshVertex[ 1 ] = imatrix.MultiplyPoint( m_meshVertex[ 1 ] );
      m_meshVertex[ 2 ] = imatrix.MultiplyPoint( m_meshVertex[ 2 ] );
      m_meshVertex[ 3 ] = imatrix.MultiplyPoint( m_meshVertex[ 3 ] );

      m_filter.sharedMesh.vertices = m_meshVertex;
      m_filter.sharedMesh.RecalculateNormals();
      m_filter.sharedMesh.RecalculateBounds();
    }

    public Texture texture
    {
      get { return m_texture; }
      set
      {
        // The early return needs a non-null texture that is unchanged, so assigning null twice
        // still raises the dirty flag.
        if( m_texture != null )
        if( m_texture == value )
          return;

        m_texture = value;

        if( meshEnabled && renderer != null )
          renderer.sharedMaterial.mainTexture = value;

        SetDirtyFlag( DirtyFlag.MATERIAL );
      }
    }

    public Material material
    {
      get { return m_material; }
      set
      {
        if( m_material == value )
          return;

        // Null falls back to the stage's default material.
        m_material = value == null ? Stage.defaultMaterial : value ;
      }
    }

    public Rect slice
    {
      get { return m_slice; }
      set
      {
        m_slice = value;
        SetDirtyFlag( DirtyFlag.MATERIAL );
      }
    }

    public Rect offset
    {
      get { return m_offset; }
      set
      {
        m_offset = value;
        SetDirtyFlag( DirtyFlag.MATERIAL );
      }
    }

    public Rect pixelOffset
    {
      get
      {
        // Converts the normalized offset to texels. For example, a texture 256 wide with xMin 0.25
        // gives 64. Without a texture, the getter returns the raw offset and the setter does
        // nothing.
        Rect pOffset = m_offset;

        if( m_texture == null )
          return pOffset;

        pOffset.xMin = pOffset.xMin * m_texture.width;
        pOffset.xMax = pOffset.xMax * m_texture.width;
        pOffset.yMin = pOffset.yMin * m_texture.height;
        pOffset.yMax = pOffset.yMax * m_texture.height;
        
        return pOffset;
      }
      set
      {
        if( m_texture == null )
          return;

        float textureWidthFraction = 1f / m_texture.width;
        float textureHeightFraction = 1f / m_texture.height;

        m_offset.xMin = value.xMin * textureWidthFraction;
        m_offset.xMax = value.xMax * textureWidthFraction;
        m_offset.yMin = value.yMin * textureHeightFraction;
        m_offset.yMax = value.yMax * textureHeightFraction;
      }
    }

    public PatternMode pattern
    {
      get { return m_pattern; }
      set
      {
        m_pattern = value;
        SetDirtyFlag( DirtyFlag.MATERIAL | DirtyFlag.VERTEX );
      }
    }

    /// <summary>
    /// Without a texture the method returns early. U and V set the repeat count to rect size over
    /// texture size, so a 512-wide rect on a 128-wide texture tiles 4 times. X and Y shift the UVs
    /// by the matrix translation, with Y negated. Writing through offset raises MATERIAL again.
    /// </summary>
    private void UpdatePattern()
    {
      if( null == texture )
        return;
      
      Rect _textureOffset = offset;

      if( ( pattern & PatternMode.U ) != 0 )
        _textureOffset.width = renderRect.width / texture.width;

      if( ( pattern & PatternMode.V ) != 0 )
        _textureOffset.height = renderRect.height / texture.height;

      if( ( pattern & PatternMode.X ) != 0 )
        _textureOffset.x = matrix.m03 / texture.width;

      if( ( pattern & PatternMode.Y ) != 0 )
        _textureOffset.y = -matrix.m13 / texture.height;

      offset = _textureOffset;
    }

    protected override void ValidateMouseOver()
    {
      base.ValidateMouseOver();

      Texture2D primTexture = texture as Texture2D;
      // Hover needs both a hit on the rect and a Texture2D texture.
      mouseOver = _mouseOverRect && primTexture != null;
    }

    virtual protected void OnDrawGraphics() {}

    private void UpdateBorder()
    {
      // Each border is clamped to half the rect, so opposite borders never overlap. For example,
      // with a rect 100 wide, a slice xMin of 70 becomes a left border of 50.
      int horBorder = (int)( _renderRect.width * 0.5f );
      int verBorder = (int)( _renderRect.height * 0.5f );

      _gui.border.left = Mathf.Min( (int)m_slice.xMin, horBorder );
      _gui.border.right = Mathf.Min( (int)m_slice.xMax, horBorder );
      _gui.border.top = Mathf.Min( (int)m_slice.yMin, verBorder );
      _gui.border.bottom = Mathf.Min( (int)m_slice.yMax, verBorder );
    }

    protected override void OnRender()
    {
      // Nothing is drawn without both a texture and a material.
      if( texture == null )
        return;

      if( m_material == null )
        return;

      bool hasMesh = meshEnabled;

      if( stage.mode == Stage.Mode.NONE )
      {
        if( _textureSlice != null )
        {
          m_slice = _textureSlice.slice;
          UpdateBorder();
        }

        if( hasMesh )
        if( filter.sharedMesh.name != m_meshName )
          BuildMesh();
      }

      if( ( _stack.dirtyFlag & DirtyFlag.MATERIAL ) != 0 )
      {
        UpdateBorder();

        if( pattern != 0 )
          UpdatePattern();

        if( hasMesh )
          UpdateMeshColor();
      }

      if( ( _stack.dirtyFlag & ( DirtyFlag.VERTEX | DirtyFlag.MATRIX ) ) != 0 )
      {
        if( pattern != 0 )
          UpdatePattern();

        if( hasMesh )
          UpdateMeshVertex();
      }

      if( !hasMesh )
      {
        // Without a mesh the texture is drawn immediately, tinted by GUI.color and using the slice
        // borders.
        RectOffset border = _gui.border;
        Graphics.DrawTexture( _renderRect, m_texture, m_offset, border.left, border.right, border.top, border.bottom, GUI.color, m_material );
      }

      // Outside edit mode, subclass drawing through OnDrawGraphics runs only after pass 0 of the
      // graphics material is set successfully.
      if( stage.mode != Stage.Mode.NONE )
      if( Stage.graphicsMaterial != null )
      if( Stage.graphicsMaterial.SetPass( 0 ) )
        OnDrawGraphics();
    }
    
    protected override void OnBuild()
    {
      base.OnBuild();

      _cache = false;
      _isTextureReadable = false;

      m_slice = new Rect();
      // The default offset shows the whole texture once.
      m_offset = new Rect( 0f, 0f, 1f, 1f );
      m_material = Stage.defaultMaterial;
    }

    //--------------------------------------------------------------//

    [HideInInspector][SerializeField] private Vector3[] m_meshVertex;
    [HideInInspector][SerializeField] private Vector2[] m_meshUV;
    [SerializeField][HideInInspector] private Color[] m_meshColor;
    [HideInInspector][SerializeField] private int[] m_meshTriangle;

    [HideInInspector][SerializeField] private MeshFilter m_filter;

    [SerializeField][HideInInspector] protected bool _cache;
    [SerializeField][HideInInspector] protected bool _isTextureReadable;

    [HideInInspector][SerializeField] private Texture m_texture;
    [SerializeField][HideInInspector] private Material m_material;

    [HideInInspector][SerializeField] protected TextureSlice _textureSlice;
    [SerializeField][HideInInspector] private Rect m_slice;
    [SerializeField][HideInInspector] private Rect m_offset;

    [HideInInspector][SerializeField] private PatternMode m_pattern;
  }
}
