/*
 * Tests the tutorial system by building tutorial modules and steps in code, as a scene would hold
 * them, then driving the engine by frames, seconds, taps and keys. The first test starts a real
 * level, builds the first-play tutorial once the level's scene has loaded, and walks the player
 * through each step until the profile records the tutorial as played. The other tests run a bare
 * module and check how wait steps end, and that steps lacking what they act on complete at once.
 * Each test ends by checking that the engine logged no exception.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial: a TutorialView runs its modules, whose steps run one after the other.
/// </summary>
public class TutorialTests : LevelTest
{
	/// <summary>
	/// A tutorial module as a scene holds it, with no step yet.
	/// </summary>
	static TutorialModule Module(string p_name)
	{
		// The lists start empty, not null, so steps can be appended and a running module can
		// record finished steps in CompleteList.
		TutorialModule module = new GameObject(p_name).AddComponent<TutorialModule>();
		module.List = new List<TutorialStep>();
		module.CompleteList = new List<TutorialStep>();
		module.OnCompleteActionList = new List<GameAction>();
		return module;
	}

	/// <summary>
	/// Adds a step, on its own child object of the module, with its serialized values set.
	/// </summary>
	static T Step<T>(TutorialModule p_module, Action<T> p_serialized = null) where T : TutorialStep
	{
		// The owner stays inactive while the values are set, so the component's Awake and OnEnable
		// run only on activation and see them as if they had been serialized.
		GameObject owner = new GameObject(typeof(T).Name);
		owner.SetActive(false);
		owner.transform.parent = p_module.transform;
		T step = owner.AddComponent<T>();
		if (p_serialized != null) p_serialized(step);
		owner.SetActive(true);
		// Steps run in the order they are added here, so the order of Step calls is the order of
		// the tutorial.
		p_module.List.Add(step);
		return step;
	}

	/// <summary>
	/// The first play's tutorial as the level's scene holds it: RPTutorial and a TutorialView that
	/// starts by itself an intro module, then a module of the player's first moves, which at its end
	/// calls RPTutorial.FinishTutorial.
	/// </summary>
	void BuildTutorial()
	{
		GameObject root = new GameObject("tutorial");
		// The root stays inactive until the end of the method, so RPTutorial and the TutorialView
		// only wake once every module, step and reference is wired.
		root.SetActive(false);
		RPTutorial rp = root.AddComponent<RPTutorial>();
		m_skipped = Node(root, "skipped_on_first_play");
		m_balloon = Node(root, "balloon");
		m_balloon.SetActive(false);
		// The first test expects this node to be gone right after a first play starts.
		rp.DestroyOnTutorialNotDone = new List<GameObject> { m_skipped };
		rp.DestroyOnTutorialDone = new List<GameObject>();
		m_arrow = Engine.CreatePrefab("arrow");
		m_pointer = Node(root, "pointer").transform;
		m_animation = Node(root, "animated").AddComponent<Animation>();
		AnimationClip intro = Clip("intro", 1f);
		m_animation.AddClip(intro, intro.name);

		TutorialModule first = Module("intro");
		first.transform.parent = root.transform;
		TutorialModule moves = m_moves = Module("moves");
		moves.transform.parent = root.transform;
		// Chaining the modules makes the moves module start when the intro completes.
		first.Next = moves;
		TutorialView view = root.AddComponent<TutorialView>();
		view.AutoStart = true;
		view.StartModule = first;

		// After this step ends, the following steps run without waiting, so one second in the test
		// sees input off, the balloon, the arrow and the clip all at once.
		Step<TutorialWaitStep>(first, s => s.Duration = 1f);
		Step<TutorialSetInputStep>(first, s => s.InputEnabled = false);
		Step<TutorialSetActiveStep>(first, s => { s.List = new List<GameObject> { m_balloon }; s.Active = true; });
		Step<TutorialInstantiateStep>(first, s => s.List = new List<TutorialInstantiateStep.InstantiateData> { new TutorialInstantiateStep.InstantiateData { Template = m_arrow, Location = m_pointer } });
		Step<TutorialPlayAnimationStep>(first, s => { s.Animation = m_animation; s.Clip = intro; });
		Step<TutorialWaitAnimationEnd>(first, s => { s.Animation = m_animation; s.Clip = intro; });
		// The intro waits here after the one-second clip, until a tap is pressed and released.
		Step<TutorialWaitStep>(first, s => { s.Mode = TutorialWaitStep.ModeFlag.Input; s.ActAsButton = true; s.InputList = new List<KeyCode> { KeyCode.Mouse0 }; });
		Step<TutorialDestroyStep>(first, s => s.List = new List<UnityEngine.Object> { m_balloon });
		Step<TutorialSetInputStep>(first, s => s.InputEnabled = true);
		// The action runs when the intro completes and shows the done node, which the test checks
		// after the tap.
		SetActiveAction shown = Node(first.gameObject, "show_hud").AddComponent<SetActiveAction>();
		shown.Target = m_done = Node(root, "done");
		m_done.SetActive(false);
		shown.Active = true;
		first.OnCompleteActionList.Add(shown);

		Step<TutorialWaitGameEventStep>(moves, s => s.List = new List<GameEventType> { GameEventType.SwitchHeros });
		Step<TutorialWaitFocusChangeStep>(moves, s => s.Mode = TutorialWaitFocusChangeStep.ModeFlag.Ben10);
		// The zone sits where the test sends Ben, and its trigger collider reacts only to the
		// player's layer.
		TutorialTriggerStep zone = Step<TutorialTriggerStep>(moves, s => s.Mode = TutorialTriggerStep.ModeFlag.Enter);
		zone.transform.position = new Vector3(0f, 1f, 6f);
		zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		zone.gameObject.AddComponent<TriggerComponent>().Target = Ben10Layer.PlayerLayerBit;
		m_target = Node(root, "target");
		Step<TutorialWaitDestroyStep>(moves, s => s.List = new List<UnityEngine.Object> { m_target });
		// The step's Target is set by the test, since the HUD consumable exists only once the
		// level is running.
		m_hudEvent = Step<TutorialEntityEventStep>(moves, s => s.EventList = new List<OmniverseUIEvent> { OmniverseUIEvent.HUDItemSelect });
		TutorialGameTriggerStep key = Step<TutorialGameTriggerStep>(moves);
		// The object is deactivated again while the InputTrigger and ScriptAction are added, so
		// they wake with their keys and actions already set.
		key.gameObject.SetActive(false);
		InputTrigger trigger = key.gameObject.AddComponent<InputTrigger>();
		trigger.Keys = new List<KeyCode> { KeyCode.Space };
		ScriptAction complete = key.gameObject.AddComponent<ScriptAction>();
		// Pressing Space completes the step through the module's CompleteCurrentStep, so this step
		// ends from outside rather than by itself.
		complete.ActionList = new List<ScriptActionMethod> { Call(moves.gameObject, "TutorialModule", "CompleteCurrentStep") };
		trigger.ActionList = new List<GameAction> { complete };
		key.gameObject.SetActive(true);
		// The pause, the wait for Return and the unpause run in that order, so the game stays
		// paused until Return is pressed.
		Step<TutorialSetPauseStep>(moves, s => s.Pause = true);
		Step<TutorialWaitStep>(moves, s => { s.Mode = TutorialWaitStep.ModeFlag.Input; s.InputList = new List<KeyCode> { KeyCode.Return }; });
		Step<TutorialSetPauseStep>(moves, s => s.Pause = false);
		// The last step calls RPTutorial.FinishTutorial on the root, which the test expects to set
		// the profile's flag.
		Step<TutorialScriptStep>(moves, s => s.InvokeList = new List<jaldatec.system.InvokeData> { new jaldatec.system.InvokeData { Target = root, Script = "RPTutorial", Method = "FinishTutorial" } });
		root.SetActive(true);
	}

	/// <summary>
	/// Destroyed objects compare equal to null under Unity's == operator, which is how the test
	/// checks that the skipped node and the balloon are gone.
	/// </summary>
	GameObject m_skipped, m_balloon, m_arrow, m_done, m_target;
	TutorialModule m_moves;
	TutorialEntityEventStep m_hudEvent;
	Transform m_pointer;
	Animation m_animation;

	/// <summary>
	/// Builds a call with no parameters: every parameter list is empty rather than null.
	/// </summary>
	static ScriptActionMethod Call(GameObject p_target, string p_script, string p_method)
	{
		return new ScriptActionMethod { Target = p_target, Script = p_script, Method = p_method, ParameterOrder = new List<string>(), IntParameterList = new List<ScriptActionMethod.IntParameter>(), FloatParameterList = new List<ScriptActionMethod.FloatParameter>(), StringParameterList = new List<ScriptActionMethod.StringParameter>(), ObjectParameterList = new List<ScriptActionMethod.ObjectParameter>(), UndefParameterList = new List<ScriptActionMethod.Parameter>() };
	}

	[Fact]
	public void TheFirstPlayTutorialRunsItsStepsInOrderAndFinishingItSetsTheProfileFlag()
	{
		StartLevel(p =>
		{
			p.PlayedRPTutorial = false;
			Action<string> host = Engine.sceneLoader;
			// The loader is wrapped, so the tutorial is built only after the level's own scene has
			// loaded; every other scene passes through unchanged.
			Engine.sceneLoader = s => { host(s); if (s == Level) BuildTutorial(); };
		});
		// First play: the gems set to 9, what is only for a replay gone.
		Assert.Equal(9, Profile.Money.Gems);
		Assert.True(m_skipped == null);

		// The intro: input off, the balloon and the arrow shown, the clip played.
		Seconds(1f);
		Assert.False(Ben.GetComponent<TouchReceiver>().enabled);
		Assert.True(m_balloon.activeSelf);
		Assert.Equal(1, m_pointer.childCount);
		Assert.True(m_animation.IsPlaying("intro"));
		// The one-second clip has ended by now, yet the balloon stays shown because the intro is
		// waiting for a tap.
		Seconds(1f);
		Assert.True(m_balloon.activeSelf);

		// A tap on the balloon ends the intro: input back on, the next module starts.
		Tap(new Vector2(500f, 400f));
		Frames(1);
		Assert.True(m_balloon == null);
		Assert.True(m_done.activeSelf);
		Assert.True(Ben.GetComponent<TouchReceiver>().enabled);

		// The player switches to Rook and back, walks Ben into the zone, the target goes, he taps a
		// consumable of the HUD and presses Space: each step waits for its own.
		Transform consumable = Hud.transform.FindChild("bottom_anchor/content/consumables/item_1");
		// The target is set while the module is still on an earlier step, before the HUD event
		// step becomes current.
		m_hudEvent.Target = consumable.GetComponent<HUDConsumable>();
		// Switching to Rook raises the hero switch event, which ends the first step; the focus
		// step then waits until the focus is back on Ben.
		Tap(ScreenOf(Rook.transform.position + Vector3.up));
		Assert.Same(Rook, Player.Focus);
		Assert.IsType<TutorialWaitFocusChangeStep>(m_moves.Current);
		Tap(ScreenOf(Ben.transform.position + Vector3.up));
		Assert.Same(Ben, Player.Focus);
		Assert.IsType<TutorialTriggerStep>(m_moves.Current);
		Tap(ScreenOf(new Vector3(0f, 0f, 6f)));
		// Five frames are too few for Ben to reach the zone, so the trigger step is still current;
		// two seconds are enough.
		Frames(5);
		Assert.IsType<TutorialTriggerStep>(m_moves.Current);
		Seconds(2f);
		Assert.IsType<TutorialWaitDestroyStep>(m_moves.Current);
		// Unity destroys objects at the end of the frame, so two frames pass before checking the
		// next step.
		UnityEngine.Object.Destroy(m_target);
		Frames(2);
		Assert.IsType<TutorialEntityEventStep>(m_moves.Current);
		// The click ends the HUD event step at once, without a frame passing.
		consumable.SendMessage("OnClick");
		Assert.IsType<TutorialGameTriggerStep>(m_moves.Current);
		Input.SetKey(KeyCode.Space, true);
		// The Space press completes the key step, and the pause step after it runs at once.
		Frames(2);

		// Paused until Return; then the tutorial is done.
		Assert.Equal(GameController.GameStates.Paused, Game.State);
		// The flag is still false, because the step that finishes the tutorial comes after the
		// Return wait.
		Assert.False(Profile.PlayedRPTutorial);
		Input.SetKey(KeyCode.Return, true);
		Frames(2);
		Assert.Equal(GameController.GameStates.Running, Game.State);
		Assert.True(Profile.PlayedRPTutorial);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void WaitStepsEndOnTimeOnAKeyOrOnAButtonReleasedAfterItsPress()
	{
		Boot();
		TutorialModule module = Module("module");
		TutorialWaitStep time = Step<TutorialWaitStep>(module, s => { s.Mode = TutorialWaitStep.ModeFlag.Time; s.Duration = 1f; s.InputList = new List<KeyCode> { KeyCode.Space }; });
		TutorialWaitStep key = Step<TutorialWaitStep>(module, s => { s.Mode = TutorialWaitStep.ModeFlag.Input; s.Duration = 0.1f; s.InputList = new List<KeyCode> { KeyCode.Space, KeyCode.Return }; });
		TutorialWaitStep button = Step<TutorialWaitStep>(module, s => { s.Mode = TutorialWaitStep.ModeFlag.TimeInput; s.Duration = 5f; s.ActAsButton = true; s.InputList = new List<KeyCode> { KeyCode.Mouse0 }; });
		TutorialWaitStep either = Step<TutorialWaitStep>(module, s => { s.Mode = TutorialWaitStep.ModeFlag.TimeInput; s.Duration = 0.5f; s.InputList = new List<KeyCode> { KeyCode.Space }; });
		module.Run();

		// A time step ignores the keys and ends once its duration has run.
		Input.SetKey(KeyCode.Space, true);
		// With Space held, twenty frames fall short of the time step's one second, and the fifteen
		// frames after it go past it.
		Frames(20);
		Assert.Same(time, module.Current);
		// Space is released before the key step starts, so only Return going down ends it.
		Input.SetKey(KeyCode.Space, false);
		Frames(15);
		Assert.Same(key, module.Current);

		// An input step ignores the time and ends on any of its keys going down.
		Frames(10);
		Assert.Same(key, module.Current);
		Input.SetKey(KeyCode.Return, true);
		Frames(1);
		Assert.Same(button, module.Current);

		// A button ends on the release of a press made while it waits, not on the press.
		Input.SetKey(KeyCode.Mouse0, true);
		// The press alone leaves the button step waiting; only the release on the next frame ends
		// it.
		Frames(1);
		Assert.Same(button, module.Current);
		Input.SetKey(KeyCode.Mouse0, false);
		Frames(1);
		Assert.Same(either, module.Current);

		// Time and input: the time ends it when no key comes.
		Frames(16);
		Assert.Null(module.Current);
		// Finished steps are recorded in the order they ran.
		Assert.Equal(new TutorialStep[] { time, key, button, either }, module.CompleteList);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void WaitDestroyAndGameEventStepsEndOnAnyOrAllOfTheirObjectsAndOnTheirEventsOrTimeOut()
	{
		Boot();
		GameObject[] enemies = { new GameObject("a"), new GameObject("b"), new GameObject("c"), new GameObject("d") };
		TutorialModule module = Module("module");
		TutorialWaitDestroyStep all = Step<TutorialWaitDestroyStep>(module, s => { s.Mode = TutorialWaitDestroyStep.ModeFlag.All; s.List = new List<UnityEngine.Object> { enemies[0], enemies[1] }; });
		TutorialWaitDestroyStep any = Step<TutorialWaitDestroyStep>(module, s => { s.Mode = TutorialWaitDestroyStep.ModeFlag.Any; s.List = new List<UnityEngine.Object> { enemies[2], enemies[3] }; });
		TutorialWaitGameEventStep gameEvent = Step<TutorialWaitGameEventStep>(module, s => s.List = new List<GameEventType> { GameEventType.SwitchHeros });
		TutorialWaitGameEventStep timeOut = Step<TutorialWaitGameEventStep>(module, s => { s.List = new List<GameEventType> { GameEventType.KillBoss }; s.TimeOut = 1f; });
		module.Run();

		UnityEngine.Object.Destroy(enemies[0]);
		Frames(2);
		// In All mode, one destroyed object out of two is not enough.
		Assert.Same(all, module.Current);
		UnityEngine.Object.Destroy(enemies[1]);
		Frames(2);
		Assert.Same(any, module.Current);
		// In Any mode, destroying the second object of its list is enough.
		UnityEngine.Object.Destroy(enemies[3]);
		Frames(2);
		Assert.Same(gameEvent, module.Current);

		AchievementController achievements = OmniverseEntity.m_application.Controller.Achievement;
		// Events not in a step's list are ignored however many frames pass.
		achievements.Notify(GameEventType.UseAttack);
		Frames(60);
		Assert.Same(gameEvent, module.Current);
		// A listed event ends the step at once, during the notify call.
		achievements.Notify(GameEventType.SwitchHeros);
		Assert.Same(timeOut, module.Current);
		// The time-out step waits for KillBoss, so this event is ignored and only its one second
		// can end it, within the twenty frames and the twelve after them.
		achievements.Notify(GameEventType.SwitchHeros);
		Frames(20);
		Assert.Same(timeOut, module.Current);
		Frames(12);
		Assert.Null(module.Current);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void StepsMissingWhatTheyActOnEndAtOnceAndTheModuleGoesOnToTheNext()
	{
		Boot();
		TutorialModule first = Module("first");
		TutorialModule next = Module("next");
		first.Next = next;
		GameObject animated = new GameObject("animated");
		Animation animation = animated.AddComponent<Animation>();
		// The clip is never added to the Animation, so the play step finds nothing to play.
		AnimationClip missing = new AnimationClip { name = "missing", length = 1f };
		// None of these steps has a Target, a clip, a collider or a trigger to act on.
		Step<TutorialEntityEventStep>(first, s => s.EventList = new List<OmniverseUIEvent> { OmniverseUIEvent.CloseModal });
		Step<TutorialPlayAnimationStep>(first, s => { s.Animation = animation; s.Clip = missing; });
		Step<TutorialWaitAnimationEnd>(first, s => s.Animation = animation);
		Step<TutorialTriggerStep>(first);
		Step<TutorialGameTriggerStep>(first);
		TutorialWaitStep wait = Step<TutorialWaitStep>(next, s => s.Duration = 1f);

		// All five steps complete inside this one call, with no frame passing, and the next module
		// starts.
		first.Run();

		// Finished steps are moved out of List into CompleteList.
		Assert.Empty(first.List);
		Assert.Equal(5, first.CompleteList.Count);
		Assert.Same(wait, next.Current);
		Assert.Empty(Engine.exceptions);
	}
}
