/*
 * Clips its children to a rectangle formed by shrinking the screen rect by margins and
 * intersecting it with any enclosing mask. It writes the mask rects and scale factors into the
 * display stack, rescales the render matrix, and turns off mouse input whenever the pointer is
 * outside the clip rect. PushState applies the stack's viewport while the children draw, and
 * PopState restores the parent's.
 */
using UnityEngine;
using System;

namespace jaldatec.ui
{
  [Serializable]
  public class Mask : ContainerObject
  {
    [SerializeField][HideInInspector] private Rect m_mask;

    [HideInInspector][SerializeField] private Rect m_maskRenderRect;
    [SerializeField][HideInInspector] private Rect m_maskClipRect;

    //------------------------------------------------//

    public Mask() : base() {}

    //------------------------------------------------//

    protected override void UpdateState()
    {
      base.UpdateState();

      m_maskRenderRect = screenRect;

      // A margin is in pixels unless its reference flag is set, in which case it is a fraction of
      // the rect. For example, a width of 200 with margin.xMin 0.1 and MARGIN_LEFT gives 20.
      float marginLeft = ( reference & ReferenceFlag.MARGIN_LEFT ) == 0 ? margin.xMin : m_maskRenderRect.width * margin.xMin;
      float marginRight = ( reference & ReferenceFlag.MARGIN_RIGHT ) == 0 ? margin.xMax : m_maskRenderRect.width * margin.xMax;
      float marginTop = ( reference & ReferenceFlag.MARGIN_TOP ) == 0 ? margin.yMin : m_maskRenderRect.height * margin.yMin;
      float marginBottom = ( reference & ReferenceFlag.MARGIN_BOTTOM ) == 0 ? margin.yMax : m_maskRenderRect.height * margin.yMax;

      m_maskRenderRect.xMin += ( marginLeft );
      m_maskRenderRect.xMax -= ( marginRight );
      m_maskRenderRect.yMin += ( marginTop );
      m_maskRenderRect.yMax -= ( marginBottom );

      m_maskClipRect = m_maskRenderRect;

      // Under an enclosing mask, the clip is intersected with that mask's full rect, so a nested
      // mask never extends past it.
      if( _stack.isMasked )
      {
        m_maskClipRect.xMin = Mathf.Max( _stack.fullMask.xMin, m_maskClipRect.xMin );
        m_maskClipRect.xMax = Mathf.Min( _stack.fullMask.xMax, m_maskClipRect.xMax );
        m_maskClipRect.yMin = Mathf.Max( _stack.fullMask.yMin, m_maskClipRect.yMin );
        m_maskClipRect.yMax = Mathf.Min( _stack.fullMask.yMax, m_maskClipRect.yMax );
      }

      m_mask = m_maskClipRect;

      float maskWidth = _stack.mask.width;
      float maskHeight = _stack.mask.height;
      float maskClipWidth = m_mask.width;

      // Off-screen parts are dropped from the clip size. For example, x = -50 and width 200 leave
      // 150 visible, so maskClipScale.x becomes maskWidth / 150.
      if( m_mask.x < 0f )
        maskClipWidth = m_mask.x + m_mask.width;

      else if( m_mask.x > Screen.width - m_mask.width )
        maskClipWidth = Screen.width - m_mask.x;

      float maskClipHeight = m_mask.height;

      if( m_mask.y < 0f )
        maskClipHeight = m_mask.y + m_mask.height;

      else if( m_mask.y > Screen.height - m_mask.height )
        maskClipHeight = Screen.height - m_mask.y;

      _stack.maskClipScale.x = maskWidth / maskClipWidth;
      _stack.maskClipScale.y = maskHeight / maskClipHeight;

      _stack.maskScale.x = maskWidth / m_mask.width;
      _stack.maskScale.y = maskHeight / m_mask.height;

      Stack parentStack = DisplayObject.GetDisplayState( parent );
      
      // The ratio of the parent's two scales carries the parent's off-screen cropping into this
      // mask's clip scale.
      float mScaleX = parentStack.maskScale.x / parentStack.maskClipScale.x;
      float mScaleY = parentStack.maskScale.y / parentStack.maskClipScale.y;
      float mClipScaleX = _stack.maskClipScale.x * mScaleX;
      float mClipScaleY = _stack.maskClipScale.y * mScaleY;

      // With the pointer outside the clip rect, mouse input is off for this stack, and children
      // inherit that through their parent stack.
      if( Stage.screenMouse.x < m_maskClipRect.xMin )
        _stack.mouseEnabled = false;
      else if( Stage.screenMouse.y < m_maskClipRect.yMin )
        _stack.mouseEnabled = false;
      else if( Stage.screenMouse.x > m_maskClipRect.xMax )
        _stack.mouseEnabled = false;
      else if( Stage.screenMouse.y > m_maskClipRect.yMax )
        _stack.mouseEnabled = false;

      Matrix4x4 renderMatrix = _stack.render;
      // The translation becomes the off-screen offset, clamped to at most zero, minus the margin,
      // scaled like the linear terms below.
      renderMatrix.m03 = ( Mathf.Min( 0f, m_maskRenderRect.x ) - marginLeft ) * mClipScaleX;
      renderMatrix.m13 = ( Mathf.Min( 0f, m_maskRenderRect.y ) - marginTop ) * mClipScaleY;
      
      renderMatrix.m00 *= mClipScaleX;
      renderMatrix.m01 *= mClipScaleX;

      renderMatrix.m10 *= mClipScaleY;
      renderMatrix.m11 *= mClipScaleY;

      _stack.render = renderMatrix;

      // fullMask stores the unclipped render rect, and a nested mask intersects its own rect
      // against it.
      _stack.fullMask = m_maskRenderRect;
      _stack.mask = m_mask;
      _stack.isMasked = true;
    }

    override protected void PushState()
    {
      base.PushState();
      GL.Viewport( _stack.viewport );
    }

    override protected void PopState()
    {
      base.PopState();

      DisplayObject.Stack parentState = DisplayObject.GetDisplayState( parent );
      GL.Viewport( parentState.viewport );
    }
  }
}
