/*
 * Wires a room's gameplay logic together at runtime and shapes its trigger volume from its doors.
 * On Start it can build action chains first: "start" and "end" script actions, a room trigger, a
 * random pick among game modes, and links from waves, puzzles and chests to the end. Then
 * ReadyComponents hides mode pieces, and EnableAnimationScriptEvents(false) switches off animation
 * events after saving their states. That order matters: several lookups in ConnectScripts skip
 * inactive objects, so they must run before ReadyComponents hides them. The saved-state dictionary
 * must exist before the first EnableAnimationScriptEvents call.
 */
using UnityEngine;
using System.Collections.Generic;
using jaldatec.component;

public class RoomEntity : OmniverseEntity
{
	/// <summary>
	/// Must be assigned before ConnectScripts, LockDoors or EnableAnimationScriptEvents run, since
	/// those iterate it directly.
	/// </summary>
	public List<DoorEntity> Doors;
	// This float contains the size of the collider used for trigger soft collisions, which would ideally have 1 door
	[HideInInspector]
	public float ColliderSize;
	/// <summary>
	/// Used only in the single-door case of FitCollider, where it pushes the collider this much
	/// further along the door's forward axis, beyond half of ColliderSize.
	/// </summary>
	[HideInInspector]
	public float DoorDistance = 2.0f;
	/// <summary>
	/// When false, Start skips ConnectScripts, and the links already stored on the components are
	/// used as they are.
	/// </summary>
	public bool ConnectOnStart = true;

	/// <summary>
	/// Searches this object and its children on every read, with no caching; it is null when no
	/// CameraFocus is found.
	/// </summary>
	public CameraFocus Focus {get{
		return GetComponentInChildren<CameraFocus> ();	
		}}

	private BoxCollider m_boxCollider
	{
		// Adds a BoxCollider if the object has none and forces trigger mode on every read, so
		// callers can set size and center without setup.
		get{
			if ( null == collider )
			{
				gameObject.AddComponent<BoxCollider>();
			}

			collider.isTrigger = true;
			return collider as BoxCollider;
		}
	}

	void Start()
	{
		// Connecting must come before ReadyComponents, because chest and wave lookups in
		// ConnectScripts ignore objects that ReadyComponents deactivates.
		if (ConnectOnStart) {
			ConnectScripts ();
		}
		ReadyComponents ();
		// Created here, before the disable call below, which writes every event's current enabled
		// state into it.
		m_animationEventSavedState = new Dictionary<AnimationScriptEvent, bool> ();
		EnableAnimationScriptEvents (false);
	}
	
	public void FitCollider()
	{
		// With zero doors neither branch runs, and the transform and collider stay unchanged.
		if ( null != Doors && Doors.Count > 1 )
		{
			// Center position
			Vector3 center = new Vector3();
			foreach ( DoorEntity door in Doors ) {
				center += door.transform.position;
			}
			// The average includes y, so the room's height also moves to the mean door height.
			center /= Doors.Count;
			
			transform.position = center;
			
			// Size
			float rightDist = 0;
			float forwardDist = 0;
			foreach( DoorEntity door in Doors )
			{
				float distX = Mathf.Abs( center.x - door.transform.position.x );
				// Distances are never negative, so this keeps the largest x offset of any door
				// from the center; the z loop below does the same.
				if (distX > rightDist || rightDist == 0)
				{
					rightDist = distX;
				}
				
				float distZ = Mathf.Abs( center.z - door.transform.position.z );
				if (distZ > forwardDist || forwardDist == 0)
				{
					forwardDist = distZ;
				}
			}

			// Two doors on opposite walls give a zero extent on one axis. Copying the larger
			// extent makes a square, e.g. doors at x=-6 and x=6 give 6 and 6, so the size is (9,
			// 5, 9).
			if ( Doors.Count == 2 )
			{
				// Cases with 2 doors only work with walls that contain them
				if ( rightDist > forwardDist )
				{
					forwardDist = rightDist;
				}
				else
				{
					rightDist = forwardDist;
				}
			}

			// 3 is the distance between the middle of the wall and the doors
			// 5 is a fixed height for all the doors
			Vector3 size = new Vector3( rightDist * 2 - 3, 5, forwardDist * 2 - 3 );
			m_boxCollider.size = size;
			// Zero, because the transform was already moved to the door average.
			m_boxCollider.center = Vector3.zero;
		}
		else if ( 1 == Doors.Count  )
		{
			// If there's only one door, generate a soft collider where the room entities will go towards
			transform.position = Doors[0].transform.position;
			// The room is placed on the only door, and the box is a ColliderSize square, 5 units
			// high.
			Vector3 size = new Vector3(ColliderSize, 5, ColliderSize );
			m_boxCollider.size = size;
			Vector3 colliderCenter = new Vector3();
			// Move it to the center, from the walls, and also move it towards the front, in the Door's positive z-axis
			colliderCenter = Doors[0].transform.forward * ColliderSize * 0.5f + DoorDistance * Doors[0].transform.forward;
			// With ColliderSize 4 and DoorDistance 2, the center is 2 + 2 = 4 units along the
			// door's forward direction.
			m_boxCollider.center = colliderCenter;
		}
	}

	// Create all the connections between the RoomEntity's components, following standards with "start"/"end" components
	public void ConnectScripts()
	{
		ScriptAction startAction = null;
		ScriptAction endAction = null;
		// The search includes inactive children; if several are named "start" or "end", the last
		// one found wins.
		foreach( ScriptAction action in GetComponentsInChildren<ScriptAction>(true) )
		{
			switch( action.name )
			{
			case "start":
				startAction = action;
				break;
			case "end":
				endAction = action;
				break;
			}
		}
		
		// Missing start or end actions are created as children of the room, with empty lists so
		// the Clear calls below work.
		if ( null == startAction )
		{
			GameObject obj = new GameObject("start", typeof(ScriptAction));
			obj.transform.parent = transform;
			startAction = obj.GetComponent<ScriptAction>();
			startAction.ActionList = new List<ScriptActionMethod>();
		}
		
		if ( null == endAction )
		{
			GameObject obj = new GameObject("end", typeof(ScriptAction));
			obj.transform.parent = transform;
			endAction = obj.GetComponent<ScriptAction>();
			endAction.ActionList = new List<ScriptActionMethod>();
		}

		// Open/close doors
		startAction.ActionList.Clear();
		// Both lists are rebuilt from scratch, so calling ConnectScripts again replaces links
		// instead of duplicating them.
		endAction.ActionList.Clear();
		// Entering the room locks every door; finishing it opens them all.
		foreach( DoorEntity door in Doors )
		{
			ScriptActionMethod actionMethod = new ScriptActionMethod();
			actionMethod.Target = door.gameObject;
			actionMethod.Script = "DoorEntity";
			actionMethod.Method = "Lock";
			actionMethod.ParameterOrder = new List<string>();
			startAction.ActionList.Add(actionMethod);
			
			ScriptActionMethod actionMethodEnd = new ScriptActionMethod();
			actionMethodEnd.Target = door.gameObject;
			actionMethodEnd.Script = "DoorEntity";
			actionMethodEnd.Method = "Open";
			actionMethodEnd.ParameterOrder = new List<string>();
			endAction.ActionList.Add(actionMethodEnd);
		}
		
		// Added after the door entries, so disengage runs once all doors are open.
		ScriptActionMethod disengageAction = new ScriptActionMethod();
		disengageAction.Target = application.Game.gameObject;
		disengageAction.Script = "GameView";
		disengageAction.Method = "Disengage";
		disengageAction.ParameterOrder = new List<string>();
		endAction.ActionList.Add(disengageAction);
		// End open/close doors

		startAction.transform.position = transform.position;
		endAction.transform.position = transform.position;
		
		// Set up the room triggers
		RandomSelectionAction randomAction = GetComponent<RandomSelectionAction>();
		// Reuses a component already on the room if there is one, otherwise adds one with an empty
		// list.
		if ( null == randomAction )
		{
			randomAction = gameObject.AddComponent<RandomSelectionAction>();
			randomAction.List = new List<RandomSelectionAction.Element>();
		}
		
		RendezvousTrigger roomTrigger = GetComponent<RendezvousTrigger>();
		if ( null == roomTrigger )
		{
			roomTrigger = gameObject.AddComponent<RendezvousTrigger>();
			roomTrigger.EnterActionList = new List<GameAction>();
		}
		// The two layer bits are summed into one mask for the trigger.
		roomTrigger.Layer = Ben10Layer.PlayerLayerBit + Ben10Layer.HollowLayerBit;	// Set the layer mask to look for both player and hollows
		
		randomAction.List.Clear();
		roomTrigger.EnterActionList.Clear();
		// Each game mode, inactive ones included, is moved to the room center and given an even
		// 0.5 chance in the random selection.
		foreach(GameModeTrigger gameMode in GetComponentsInChildren<GameModeTrigger>(true))
		{
			gameMode.transform.position = transform.position;
			
			// Set chance of random action
			RandomSelectionAction.Element element = new RandomSelectionAction.Element();
			element.Target = gameMode.gameObject;
			element.Chance = 0.5f;
			randomAction.List.Add(element);
			
			// Set up enter mode in room trigger
			ScriptAction enterModeAction = gameMode.GetComponent<ScriptAction>();
			// Entering a mode calls the matching GameView method and then SetReady on the trigger,
			// in that order.
			if ( null == enterModeAction )
			{
				enterModeAction = gameMode.gameObject.AddComponent<ScriptAction>();
				enterModeAction.ActionList = new List<ScriptActionMethod>();
			}
			
			enterModeAction.ActionList.Clear();
			ScriptActionMethod enterModeActionMethod = new ScriptActionMethod();
			enterModeActionMethod.Target = application.Game.gameObject;
			enterModeActionMethod.Script = "GameView";
			enterModeActionMethod.ParameterOrder = new List<string>();
			enterModeActionMethod.Method = GetGameModeMethodName( gameMode.GameMode );
			enterModeAction.ActionList.Add(enterModeActionMethod);

			ScriptActionMethod enterModeActionMethod2 = new ScriptActionMethod();
			enterModeActionMethod2.Target = gameMode.gameObject;
			enterModeActionMethod2.Script = "GameModeTrigger";
			enterModeActionMethod2.Method = "SetReady";
			enterModeActionMethod2.ParameterOrder = new List<string>();
			enterModeAction.ActionList.Add(enterModeActionMethod2);

			// The enter list was cleared above, so this check only stops duplicates within this
			// loop.
			if ( !roomTrigger.EnterActionList.Contains(enterModeAction) )
			{
				roomTrigger.EnterActionList.Add(enterModeAction);
			}

			switch( gameMode.GameMode )
			{
			case GameModes.Battle:
				List<WaveAction> waves = new List<WaveAction>( gameMode.GetComponentsInChildren<WaveAction>() );
				if ( waves.Count > 0 )
				{
					// The waves are chained in name order. The last one's list is then replaced so
					// that finishing the battle runs the end action.
					ConnectWaves( waves );
	
					// Connect the last wave to end
					waves[waves.Count - 1].CompleteActionList = new List<GameAction>();
					waves[waves.Count - 1].CompleteActionList.Add(endAction);
					waves[waves.Count - 1].SetRoomPosition();
				}
				break;
			case GameModes.Puzzle:
				GamePuzzle gamePuzzle = gameMode.GetComponentInChildren<GamePuzzle>();
				if ( null != gamePuzzle )
				{
					// A failed puzzle ends the room, and the puzzle's complete list is left empty.
					// If a chest exists, opening it also ends the room, and a GameLoot found under
					// the mode fills a missing loot slot.
					gamePuzzle.CompleteActionList = new List<GameAction>();
					gamePuzzle.FailActionList = new List<GameAction>();
					gamePuzzle.FailActionList.Add(endAction);
					gameMode.EnterModeActionList = new List<GameAction>();
					
					Chest chest = gameMode.GetComponentInChildren<Chest>();
					if ( null != chest )
					{
						chest.CompleteActionList = new List<GameAction>();
						chest.CompleteActionList.Add(endAction);
						gameMode.EnterModeActionList = new List<GameAction>();
						
						if ( null == chest.Loot )
						{
							GameLoot loot = gameMode.GetComponentInChildren<GameLoot>();
							chest.Loot = loot;
						}
					}
				}
				break;
			case GameModes.Treasure:
				// Opening the treasure chest is what ends the room.
				Chest treasure = gameMode.GetComponentInChildren<Chest>();
				if ( null != treasure )
				{
					treasure.CompleteActionList = new List<GameAction>();
					treasure.CompleteActionList.Add(endAction);
					gameMode.EnterModeActionList = new List<GameAction>();
				}
				break;
			case GameModes.Miniboss:
			case GameModes.Challenge:
			case GameModes.Boss:
				List<WaveAction> wavesBoss = new List<WaveAction>( gameMode.GetComponentsInChildren<WaveAction>() );
				if ( wavesBoss.Count > 0 )
				{
					// The last wave leads to the reward action if one exists, and the reward chest
					// then runs the end action. Without a reward action, the last wave runs the
					// end action directly.
					ConnectWaves( wavesBoss );

					RewardAction rewardAction = gameMode.GetComponentInChildren<RewardAction>();
					if ( null != rewardAction )
					{
						Chest rewardChest = gameMode.GetComponentInChildren<Chest>();
						if ( null != rewardChest )
						{
							rewardAction.RewardChest = rewardChest;
							rewardChest.CompleteActionList = new List<GameAction>();
							rewardChest.CompleteActionList.Add(endAction);
						}
					}

					// Connect the last wave to end/reward
					wavesBoss[wavesBoss.Count - 1].CompleteActionList = new List<GameAction>();
					if ( null != rewardAction )
					{
						wavesBoss[wavesBoss.Count - 1].CompleteActionList.Add(rewardAction);
					}
					else
					{
						wavesBoss[wavesBoss.Count - 1].CompleteActionList.Add(endAction);
					}
					wavesBoss[wavesBoss.Count - 1].SetRoomPosition();
				}
				break;
			default: break;
			}
		}

		// Set up the room entering actions
		if ( !roomTrigger.EnterActionList.Contains(startAction) )
		{
			// The start action is added after all mode actions, so it runs last on entry.
			roomTrigger.EnterActionList.Add(startAction);
		}

		// Set up the level entering actions
		SceneTrigger levelTrigger = transform.parent.GetComponent<SceneTrigger>();
		// Requires a parent transform; the parent's SceneTrigger gets the random selection once,
		// which picks a mode when the level is entered.
		if ( null != levelTrigger && !levelTrigger.ActionList.Contains(randomAction) )
		{
			levelTrigger.ActionList.Add(randomAction);
		}
	}

	/// <summary>
	/// Sorts the list in place with culture-aware string comparison, so "wave10" sorts before
	/// "wave2". Each wave then completes into the next and starts its active SpawnAction children.
	/// The last wave is left with an empty complete list for the caller to fill.
	/// </summary>
	private void ConnectWaves( List<WaveAction> p_waves )
	{
		// Sort them by name
		p_waves.Sort( 
		        delegate(WaveAction x, WaveAction y) 
		        {
					return string.Compare(x.name, y.name);
				} );

		// Create the complete actions
		for(int i = 0; i < p_waves.Count; ++i )
		{
			p_waves[i].CompleteActionList = new List<GameAction>();
			if ( i < p_waves.Count - 1 ) p_waves[i].CompleteActionList.Add( p_waves[i + 1] );
			p_waves[i].StartActionList = new List<GameAction>();
			foreach( SpawnAction spawn in p_waves[i].GetComponentsInChildren<SpawnAction>() )
			{
				p_waves[i].StartActionList.Add( spawn );
			}
			p_waves[i].SetRoomPosition();
		}
	}
	
	public void ReadyComponents()
	{
		// Hides each mode's playable pieces until the mode is entered; inactive mode triggers are
		// included.
		foreach(GameModeTrigger gameMode in GetComponentsInChildren<GameModeTrigger>(true))
		{
			switch( gameMode.GameMode )
			{
			case GameModes.Puzzle:
				GamePuzzle puzzle = gameMode.GetComponentInChildren<GamePuzzle>();
				if ( null != puzzle )
				{	
					// The puzzle's parent becomes the piece to activate. If that parent holds more
					// than one child, the puzzle object itself is also switched off before the
					// parent is hidden.
					gameMode.ActivatePiece = puzzle.transform.parent.gameObject;
					if ( gameMode.ActivatePiece.transform.childCount > 1 )
					{
						puzzle.gameObject.SetActive(false);
					}
					gameMode.ActivatePiece.SetActive(false);
				}
				break;
			case GameModes.Treasure:
				Chest chest = gameMode.GetComponentInChildren<Chest>();
				if ( null != chest )
				{
					// Both the chest and its child named "chest" are hidden, and the chest becomes
					// the mode's activation piece.
					Transform open = chest.transform.Find("chest");
					open.gameObject.SetActive(false);
					
					gameMode.ActivatePiece = chest.gameObject;
					gameMode.ActivatePiece.SetActive(false);
				}
				break;
			case GameModes.Miniboss:
			case GameModes.Challenge:
			case GameModes.Boss:
				// The reward chest is hidden but not set as ActivatePiece; RewardAction holds it
				// through the link made in ConnectScripts.
				Chest rewardChest = gameMode.GetComponentInChildren<Chest>();
				if ( null != rewardChest )
				{
					Transform rewardOpen = rewardChest.transform.Find("chest");
					rewardOpen.gameObject.SetActive(false);
					rewardChest.gameObject.SetActive(false);
				}
				break;
			default: break;
			}
		}
	}
	
	private string GetGameModeMethodName( GameModes p_mode )
	{
		// Battle and any value not listed fall to the default "ToBattle".
		switch( p_mode )
		{
		default: return "ToBattle";
		case GameModes.Puzzle: return "ToPuzzle";
		case GameModes.Treasure: return "ToTreasure";
		case GameModes.Miniboss: return "ToMiniBoss";
		case GameModes.Challenge: return "ToChallenge";
		case GameModes.Boss: return "ToBoss";
		}
	}
	
	public void DisableTraps()
	{
		// Only active GameZone and Tower actors are found and deactivated, since the lookups skip
		// inactive objects.
		foreach( GameZone zone in GetComponentsInChildren<GameZone>() )
		{
			zone.gameObject.SetActive(false);
		}
		foreach( CharacterActor actor in GetComponentsInChildren<CharacterActor>() )
		{
			if ( CharacterType.Tower == actor.Type )
			{
				actor.gameObject.SetActive(false);
			}
		}
	}
	
	public void LockDoors()
	{
		foreach(DoorEntity door in Doors)
		{
			// Set as ready, because afterwards you won't be able to open/close the door manually
			door.Ready = true;
			door.Lock();
		}
	}

	// Sets the state of all animation script events in the entire room
	public void EnableAnimationScriptEvents( bool p_enable )
	{
		// Disabling saves each event's current state and then turns it off. Enabling restores only
		// events that have a saved entry and leaves others untouched. Two disables in a row save
		// false, so a later enable keeps those events off.
		List<AnimationScriptEvent> roomEvents = Utils.GetComponentsInChildrenIncludeDisabled<AnimationScriptEvent>(gameObject);
		foreach (AnimationScriptEvent evaluator in roomEvents)
		{
			if (p_enable && m_animationEventSavedState.ContainsKey(evaluator))
			{
				evaluator.enabled = m_animationEventSavedState[evaluator];
			}
			else if (!p_enable)
			{
				m_animationEventSavedState[evaluator] = evaluator.enabled;
				evaluator.enabled = false;
			}
		}

		// Door children are covered separately, since the doors need not sit under this room in
		// the hierarchy; those that do were covered above.
		foreach (DoorEntity Door in Doors)
		{
			foreach (AnimationScriptEvent evaluator in Utils.GetComponentsInChildrenIncludeDisabled<AnimationScriptEvent>(Door.gameObject))
			{
				// Skipped so that events under doors that sit inside the room are not handled
				// twice.
				if (roomEvents.Contains(evaluator)) continue;
				if (p_enable && m_animationEventSavedState.ContainsKey(evaluator))
				{
					evaluator.enabled = m_animationEventSavedState[evaluator];
				}
				else if (!p_enable)
				{
					m_animationEventSavedState[evaluator] = evaluator.enabled;
					evaluator.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// Keyed by component instance; it holds the enabled state saved at the last disable.
	/// </summary>
	private Dictionary<AnimationScriptEvent, bool> m_animationEventSavedState;
}
