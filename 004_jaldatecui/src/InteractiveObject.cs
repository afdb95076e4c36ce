/*
 * Tracks the state of each listened key for a UI display object, advances it through a small state
 * machine on every update, and turns changes of state into dispatched UI events such as over,
 * down, click, up and out. Hover comes from UpdateMouse and RetroDisplay, which also put the
 * object on the stage input queue, and UpdateState folds the parent's mouse and tab enablement
 * into the shared stack. A static table of named tab groups, kept sorted by tabIndex, lets
 * UpdateTabStep move keyboard highlight to a neighbouring member. Objects join the table in
 * OnStart and leave it on destroy or group change, but only when the stage mode is not NONE.
 * OnBuild must run first, because it allocates the state array and registers Mouse0.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

namespace jaldatec.ui
{
  [Serializable]
  public class InteractiveObject : DisplayObject
  {
    /// <summary>
    /// Shared by every instance. It maps a tab group name to its members sorted by tabIndex, is
    /// created in the first OnStart outside edit mode, and loses a group's entry once that group
    /// empties.
    /// </summary>
    static private Dictionary< string, List< InteractiveObject > > m_tabGroupTable;

    /// <summary>
    /// Keeps the low eight bits, which hold the base state, so comparisons ignore the flag bit
    /// above them.
    /// </summary>
    static private InputState INPUT_STATE_ANY = (InputState)255;
    /// <summary>
    /// Flag bit 1024, set when the pointer arrives while the button is already held. While it is
    /// set, a press stays OVER and a release goes UP then straight back to OVER, so no DOWN or
    /// CLICK is produced.
    /// </summary>
    static private InputState INPUT_STATE_DOWN_OUT = (InputState)Mathf.Pow( 2, 10 );

    //------------------------------------------------//

    [HideInInspector][SerializeField] private List< KeyCode > m_inputList;
    /// <summary>
    /// Indexed directly by the KeyCode's integer value, which is why OnBuild sizes it to 512. Each
    /// entry holds a base state plus the DOWN_OUT flag.
    /// </summary>
    [HideInInspector][SerializeField] private InputState[] m_inputState;
    /// <summary>
    /// Set when any listened key ended the last UpdateInput in a non-NONE state. It keeps the
    /// object in the stage input queue and is copied into the stack.
    /// </summary>
    [HideInInspector] private bool m_inputDirty;

    [HideInInspector] public bool mouseEnabled;
    [HideInInspector] public bool mouseChildren;

    [HideInInspector] public bool tabEnabled;
    [HideInInspector] public bool tabChildren;
    [HideInInspector] public bool tabOver;
    [SerializeField][HideInInspector] private int m_tabIndex;

    [HideInInspector][SerializeField] private string m_tabGroup;

    //------------------------------------------------//

    public InteractiveObject() : base() {}

    /// <summary>
    /// Picks the member after the stage focus in the focus's tab group, or the one before it when
    /// p_reverse is set, wrapping at both ends. It skips the target itself, members whose tabIndex
    /// equals the focus's, and members whose stack is not tab-enabled. It returns null in edit
    /// mode, for no group, for a group of one, or when the focus is not in the group.
    /// </summary>
    protected static InteractiveObject UpdateTabStep( InteractiveObject p_target, bool p_reverse )
    {
      if( p_target == null )
        return null;

      if( p_target.stage.mode == Stage.Mode.NONE )
        return null;

      string groupName = p_target.m_tabGroup;

      // The empty check comes first, so a null group name never reaches ContainsKey.
      if( String.IsNullOrEmpty( groupName ) || !m_tabGroupTable.ContainsKey( groupName ) )
        return null;

      List< InteractiveObject > tabGroup = m_tabGroupTable[ groupName ];

      if( tabGroup.Count <= 1 )
        return null;

      int tabStep = tabGroup.IndexOf( p_target.stage.focus );
      int focusIndex = p_target.stage.focus.tabIndex;

      if( tabStep < 0 )
        return null;

       tabStep += p_reverse ? -1 : 1;

      // The loop runs at most Count times, so a group with no eligible member ends in null instead
      // of cycling.
      for( int i = 0; i < tabGroup.Count; ++i )
      {
        // Backward steps wrap here, so index -1 becomes Count-1. Forward steps wrap through the
        // modulo: with four members, step 4 reads index 0.
        if( tabStep < 0 )
          tabStep = tabGroup.Count - 1;

        InteractiveObject nextObject = tabGroup[ tabStep % tabGroup.Count ];

        if( nextObject.tabIndex != focusIndex && nextObject != p_target && nextObject._stack.tabEnabled )
        {
          // The chosen object is marked tab-highlighted and queued once, so its InputFSM sees it
          // as hovered on the next input pass.
          nextObject.tabOver = true;

          if( !nextObject.m_inputDirty )
            nextObject.stage.inputQueue.Add( nextObject );

          return nextObject;
        }

        tabStep += p_reverse ? -1 : 1;
      }

      return null;
    }

    public InputState GetInputState( KeyCode p_input )
    {
      // Strips the DOWN_OUT flag, so callers see only the base state.
      return ( m_inputState[ (int)p_input ] & INPUT_STATE_ANY );
    }

    public void AddInput( KeyCode p_code )
    {
      m_inputList.Add( p_code );
      // Restarts the key from NONE. RemoveInput stops the stepping but leaves the stored state, so
      // GetInputState keeps reporting its last value.
      m_inputState[ (int)p_code ] = InputState.NONE;
    }

    public void RemoveInput( KeyCode p_code )
    {
      m_inputList.Remove( p_code );
    }

    //------------------------------------------------//

    virtual public int tabIndex
    {
      get { return m_tabIndex; }
      set
      {
        m_tabIndex = value;

        // In edit mode only the value is stored. Otherwise the object is inserted into its current
        // group only if it is not yet a member, and no existing member is re-sorted.
        if( stage.mode == Stage.Mode.NONE )
          return;

        if( !m_tabGroupTable.ContainsKey( m_tabGroup ) )
          return;

        if( m_tabGroupTable[ m_tabGroup ].Contains( this ) )
          return;
          
        // The insert position is clamped to the current list length, so a large index appends at
        // the end. Insertion only happens when the object is not yet a member.
        m_tabGroupTable[ m_tabGroup ].Insert( Mathf.Clamp( tabIndex, 0, m_tabGroupTable[ m_tabGroup ].Count ), this );
      }
    }

    virtual public string tabGroup
    {
      get { return m_tabGroup; }
      set
      {
        // Leaves the old group before the name changes, then joins the new one, which also sorts
        // it. In edit mode only the name is stored.
        if( stage.mode != Stage.Mode.NONE )
          TabGroupRemove();

        m_tabGroup = value;

        if( stage.mode != Stage.Mode.NONE )
          TabGroupInsert();
      }
    }

    private void SortTabGroup( string p_group )
    {
      if( !m_tabGroupTable.ContainsKey( p_group ) )
        return;

      List< InteractiveObject > tabGroup = m_tabGroupTable[ p_group ];

      if( tabGroup.Contains( this ) )
        tabGroup.Sort( (a,b) => { return a.tabIndex < b.tabIndex ? -1 : a.tabIndex==b.tabIndex ? 0 : 1 ; } );
    }

    private void TabGroupInsert()
    {
      // An empty name means no group. The list is created on first use, and this object is added
      // once and then sorted.
      if( String.IsNullOrEmpty( m_tabGroup ) )
        return;

      if( !m_tabGroupTable.ContainsKey( m_tabGroup ) )
        m_tabGroupTable.Add( m_tabGroup, new List< InteractiveObject >() );

      List< InteractiveObject > tabGroup = m_tabGroupTable[ m_tabGroup ];
      
      if( !tabGroup.Contains( this ) )
        tabGroup.Add( this );

      SortTabGroup( m_tabGroup );
    }

    private void TabGroupRemove()
    {
      if( String.IsNullOrEmpty( m_tabGroup ) )
        return;

      if( !m_tabGroupTable.ContainsKey( m_tabGroup ) )
        return;

      List< InteractiveObject > tabGroup = m_tabGroupTable[ m_tabGroup ];
      // The old name is copied because m_tabGroup is cleared on removal, yet it is still needed to
      // re-sort the group and to drop its entry once empty.
      string groupName = m_tabGroup;
      
      if( tabGroup.Contains( this ) )
      {
        tabGroup.Remove( this );
        m_tabGroup = "";
      }

      SortTabGroup( groupName );

      if( tabGroup.Count <= 0 )
        m_tabGroupTable.Remove( groupName );
    }

    /// <summary>
    /// Advances each listened key, raises OnInputStateChange when the base state differs, then
    /// stores the full state including the flag. Afterwards, a non-zero wheel value dispatches
    /// MOUSE_WHEEL, but only while Mouse0 is OVER and outside edit mode.
    /// </summary>
    virtual public void UpdateInput()
    {
      m_inputDirty = false;

      foreach( KeyCode key in m_inputList )
      {
        InputState state = InputFSM( m_inputState[ (int)key ] );
        InputState validState = state & INPUT_STATE_ANY;

        // Only base states are compared, so a change in the DOWN_OUT flag alone raises no event.
        InputState lastState = m_inputState[ (int)key ] & INPUT_STATE_ANY;

        if( validState != InputState.NONE )
          m_inputDirty = true;

        if( validState != lastState )
          OnInputStateChange( key, lastState, validState );

        m_inputState[ (int)key ] = state;
      }

      InputState mouseState = GetInputState( KeyCode.Mouse0 );

      if( mouseState != InputState.OVER )
        return;

      if( stage.mode != Stage.Mode.NONE )
      if( stage.wheel != 0 )
        Dispatch( new UIEvent( UIEvent.Type.MOUSE_WHEEL ) );
    }

    private void OnInputStateChange( KeyCode p_key, InputState p_last, InputState p_state )
    {
      // Moving to NONE raises no event.
      if( p_state == InputState.NONE )
        return;

      switch( p_state )
      {
        case InputState.OVER:
        {
          // OVER reached from CLICK, MULTI_CLICK or UP means the pointer never left, so MOUSE_OVER
          // fires only on a fresh arrival with Mouse0.
          if( p_last == InputState.CLICK )
            break;

          if( p_last == InputState.MULTI_CLICK )
            break;

          if( p_last == InputState.UP )
            break;

          if( !_stack.mouseEnabled )
            break;

          if( p_key != KeyCode.Mouse0 )
            break;

          Dispatch( new UIEvent( UIEvent.Type.MOUSE_OVER ) );
          break;
        }

        case InputState.DOWN:
        {
          if( !_stack.mouseEnabled )
            break;

          if( stage.mode == Stage.Mode.NONE )
            break;

          switch( p_key )
          {
            case KeyCode.Mouse0: Dispatch( new UIEvent( UIEvent.Type.MOUSE_DOWN ) ); break;
            case KeyCode.Mouse1: Dispatch( new UIEvent( UIEvent.Type.RIGHT_DOWN ) ); break;
            default: Dispatch( new UIEvent( UIEvent.Type.KEY_DOWN ) ); break;
          }

          // A Mouse0 press on the topmost hovered object takes stage focus and ends any tab
          // highlight.
          if( p_key == KeyCode.Mouse0 )
          if( stage.inputTop == this )
          {
            stage.focus = this;
            tabOver = false;
          }

          break;
        }

        case InputState.CLICK:
        {
          if( !_stack.mouseEnabled )
            break;

          switch( p_key )
          {
            case KeyCode.Mouse0: Dispatch( new UIEvent( UIEvent.Type.MOUSE_CLICK ) ); break;
            case KeyCode.Mouse1: Dispatch( new UIEvent( UIEvent.Type.RIGHT_CLICK ) ); break;
            default: Dispatch( new UIEvent( UIEvent.Type.KEY_CLICK ) ); break;
          }
          
          break;
        }

        // UP and OUT, unlike the other cases, dispatch without checking mouseEnabled.
        case InputState.UP:
        {
          switch( p_key )
          {
            case KeyCode.Mouse0: Dispatch( new UIEvent( UIEvent.Type.MOUSE_UP ) ); break;
            case KeyCode.Mouse1: Dispatch( new UIEvent( UIEvent.Type.RIGHT_UP ) ); break;
            default: Dispatch( new UIEvent( UIEvent.Type.KEY_UP ) ); break;
          }
          
          break;
        }

        case InputState.OUT:
        {
          if( p_key != KeyCode.Mouse0 )
            break;

          Dispatch( new UIEvent( UIEvent.Type.MOUSE_OUT ) );
          break;
        }
      }
    }

    /// <summary>
    /// Hover means the object is enabled, under the pointer, and either the stage's inputTop or the
    /// stage itself; a tab highlight also counts as hover, with Return acting as a press. A plain
    /// click runs NONE→OVER→DOWN→UP→CLICK→OVER, one step per update. Leaving while DOWN or OVER
    /// gives OUT, and OUT falls back to NONE.
    /// </summary>
    private InputState InputFSM( InputState p_state )
    {
      bool mouse = _stack.mouseEnabled && mouseOver && ( stage.inputTop == this || this is Stage );
      bool tabOver = _stack.tabEnabled && this.tabOver;

      mouse = mouse || tabOver;

      bool mouseDownConfirm = mouseDown && mouse;

      if( mouse )
        stage.useGUILayout = useGUIEvents || stage.useGUILayout;

      if( tabOver )
        mouseDownConfirm = mouseDownConfirm || stage.GetKey( KeyCode.Return );

      bool hasDownOut = ( p_state & INPUT_STATE_DOWN_OUT ) != 0;

      InputState isDownOut = hasDownOut ? INPUT_STATE_DOWN_OUT : 0 ;

      switch( p_state & INPUT_STATE_ANY )
      {
        case InputState.NONE: if( mouse ) return InputState.OVER | ( mouseDown ? INPUT_STATE_DOWN_OUT : 0 ); return isDownOut;
        case InputState.OVER:
        {
          if( mouseDownConfirm )
            return ( hasDownOut ? InputState.OVER : InputState.DOWN ) | isDownOut;

          if( mouse && hasDownOut )
            return InputState.UP | isDownOut;

          if( !mouse )
            return InputState.OUT | isDownOut;

          return InputState.OVER | isDownOut;
        }
        case InputState.OUT: return isDownOut;
        case InputState.DOWN: return mouse ? ( mouseDownConfirm ? InputState.DOWN : InputState.UP | isDownOut ) : InputState.OUT;
        case InputState.CLICK: return InputState.OVER;
        case InputState.UP: return hasDownOut ? InputState.OVER : InputState.CLICK;
      }

      return isDownOut;
    }

    protected override void UpdateState()
    {
      base.UpdateState();

      DisplayObject.Stack localStack = _stack;
      DisplayObject.Stack parentStack = parent == null ? DisplayObject.Stack.identity : parent._stack;

      bool parentMouseChildren = parent == null || parent.mouseChildren;
      bool parentTabChildren = parent == null || parent.tabChildren;

      // Input needs the object's own flag, the parent's effective flag, the parent's child flag
      // and visibility all at once. With no parent, the identity stack and true stand in for the
      // parent.
      _stack.mouseEnabled = mouseEnabled && parentStack.mouseEnabled && parentMouseChildren && localStack.visible;
      _stack.tabEnabled = tabEnabled && parentStack.tabEnabled && parentTabChildren && localStack.visible;
      _stack.inputDirty = m_inputDirty;
    }

    protected override void UpdateMouse()
    {
      // A dirty object is queued even when not hovered, so it can finish its transitions back to
      // NONE.
      if( m_inputDirty )
        stage.inputQueue.Add( this );

      if( mouseOver )
      if( _stack.mouseEnabled )
      {
        // Each hovered, enabled object overwrites inputTop, so the last one processed in the pass
        // wins. The dirty check keeps it from being queued twice.
        stage.inputTop = this;

        if( !m_inputDirty )
          stage.inputQueue.Add( this );
      }

      base.UpdateMouse();

      mouseOver = mouseOver && mouseEnabled;
      mouseDown = mouseOver && stage.mouseDown;
    }

    protected override void RetroDisplay( DisplayObject p_child )
    {
      base.RetroDisplay( p_child );

      // A hovered child makes this object count as hovered too, provided this object's own
      // mouseEnabled is set.
      mouseOver = ( mouseOver || p_child.mouseOver ) && mouseEnabled;
      mouseDown = mouseOver && stage.mouseDown;
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      if( stage.mode != Stage.Mode.NONE )
        TabGroupRemove();
    }

    protected override void OnStart()
    {
      base.OnStart();

      // The shared table is created on the first start outside edit mode, before the object joins
      // its group.
      if( stage.mode != Stage.Mode.NONE )
      {
        if( m_tabGroupTable == null )
          m_tabGroupTable = new Dictionary< string, List< InteractiveObject > >();

        TabGroupInsert();
      }
    }

    protected override void OnBuild()
    {
      base.OnBuild();

      m_inputDirty = false;

      // By default mouse and tab input are on and there is no tab group. Mouse0 is the only key
      // listened to at first.
      mouseEnabled = true;
      mouseChildren = true;

      tabOver = false;
      tabChildren = true;
      tabEnabled = true;
      m_tabGroup = "";

      m_inputState = new InputState[512];
      m_inputList = new List< KeyCode >();

      AddInput( KeyCode.Mouse0 );
    }
  }
}
