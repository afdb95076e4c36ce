using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial: a TutorialView runs its modules, whose steps run one after the other.
/// </summary>
public class TutorialTests : EngineTest
{
	/// <summary>
	/// A tutorial module as a scene holds it, with no step yet.
	/// </summary>
	static TutorialModule Module(string p_name)
	{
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
		GameObject owner = new GameObject(typeof(T).Name);
		owner.SetActive(false);
		owner.transform.parent = p_module.transform;
		T step = owner.AddComponent<T>();
		if (p_serialized != null) p_serialized(step);
		owner.SetActive(true);
		p_module.List.Add(step);
		return step;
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
		Frames(20);
		Assert.Same(time, module.Current);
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
		Frames(1);
		Assert.Same(button, module.Current);
		Input.SetKey(KeyCode.Mouse0, false);
		Frames(1);
		Assert.Same(either, module.Current);

		// Time and input: the time ends it when no key comes.
		Frames(16);
		Assert.Null(module.Current);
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
		Assert.Same(all, module.Current);
		UnityEngine.Object.Destroy(enemies[1]);
		Frames(2);
		Assert.Same(any, module.Current);
		UnityEngine.Object.Destroy(enemies[3]);
		Frames(2);
		Assert.Same(gameEvent, module.Current);

		AchievementController achievements = OmniverseEntity.m_application.Controller.Achievement;
		achievements.Notify(GameEventType.UseAttack);
		Frames(60);
		Assert.Same(gameEvent, module.Current);
		achievements.Notify(GameEventType.SwitchHeros);
		Assert.Same(timeOut, module.Current);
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
		AnimationClip missing = new AnimationClip { name = "missing", length = 1f };
		Step<TutorialEntityEventStep>(first, s => s.EventList = new List<OmniverseUIEvent> { OmniverseUIEvent.CloseModal });
		Step<TutorialPlayAnimationStep>(first, s => { s.Animation = animation; s.Clip = missing; });
		Step<TutorialWaitAnimationEnd>(first, s => s.Animation = animation);
		Step<TutorialTriggerStep>(first);
		Step<TutorialGameTriggerStep>(first);
		TutorialWaitStep wait = Step<TutorialWaitStep>(next, s => s.Duration = 1f);

		first.Run();

		Assert.Empty(first.List);
		Assert.Equal(5, first.CompleteList.Count);
		Assert.Same(wait, next.Current);
		Assert.Empty(Engine.exceptions);
	}
}
