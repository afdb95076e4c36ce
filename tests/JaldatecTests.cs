/*
 * Checks the jaldatec tween, timer, event and update services by advancing the engine a set number
 * of frames of a given length and reading back what they wrote. Every expected value follows from
 * the frame count times the frame length.
 */
using System;
using System.Collections.Generic;
using jaldatec.events;
using jaldatec.motion;
using jaldatec.system;
using UnityEngine;
using Xunit;

public class JaldatecTests : EngineTest
{
	/// <summary>
	/// Gives tweens and timers a float field, an int field, a Vector3 property and a Color field
	/// starting at black, so writes by name reach each kind of member.
	/// </summary>
	class Target
	{
		public float alpha;
		public int count;
		public Vector3 Position { get; set; }
		public Color color = Color.black;
	}

	enum Kind { A, B }

	class Counter : IUpdateable
	{
		public int updates;
		void IUpdateable.OnUpdate() { updates++; }
	}

	[Fact]
	public void TweenMovesMembersToTheirEndValuesWithEasing()
	{
		Target target = new Target();
		tween.Add(target, "alpha", 1f, 1f, Cubic.Out);
		tween.Add(target, "Position", new Vector3(10f, 0f, -10f), 1f, Cubic.In);
		tween.Add(target, "color", Color.white, 0.5f, 1f, Cubic.Out);
		tween.Add(target, "count", 10f, 1f, Cubic.In);
		Frames(1, 0.5f);
		Assert.Equal(Cubic.Out(0.5f), target.alpha, 4);
		Assert.Equal(new Vector3(10f, 0f, -10f) * Cubic.In(0.5f), target.Position);
		Assert.Equal(Color.black, target.color);
		Assert.Equal(1, target.count);
		// Three more half-second frames bring the total to 2 seconds, past every tween's end.
		Frames(3, 0.5f);
		Assert.Equal(1f, target.alpha);
		Assert.Equal(new Vector3(10f, 0f, -10f), target.Position);
		Assert.Equal(Color.white, target.color);
		Assert.Equal(10, target.count);
	}

	[Fact]
	public void SecondTweenOnAMemberReplacesTheFirst()
	{
		Target target = new Target();
		tween.Add(target, "alpha", 10f, 1f, Cubic.In);
		Frames(1, 0.5f);
		tween.Add(target, "alpha", -1f, 1f, Cubic.In);
		Frames(4, 0.5f);
		Assert.Equal(-1f, target.alpha);
		tween.Add(target, "alpha", 5f, 1f, Cubic.In);
		// Killed before any frame runs, the tween toward 5 never moves alpha from -1.
		tween.Kill(target, "alpha");
		Frames(4, 0.5f);
		Assert.Equal(-1f, target.alpha);
	}

	[Fact]
	public void TweenOfADestroyedObjectStops()
	{
		Transform transform = new GameObject("moved").transform;
		tween.Add(transform, "position", Vector3.one * 4f, 2f, Cubic.In);
		Frames(1, 0.5f);
		UnityEngine.Object.Destroy(transform.gameObject);
		Frames(4, 0.5f);
		Assert.NotEqual(Vector3.one * 4f, transform.position);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TimerRunsAfterItsDelayAndRepeats()
	{
		int once = 0, thrice = 0;
		Timer.Run(1f, () => once++);
		Timer.Run(0.5f, 3, () => thrice++);
		// Three frames of 0.3 make 0.9 seconds: past the 0.5 delay, but short of the 1 second one.
		Frames(3, 0.3f);
		Assert.Equal(0, once);
		Assert.Equal(1, thrice);
		// Ten more frames reach 3.9 seconds, and the count of 3 caps the second timer at three
		// runs.
		Frames(10, 0.3f);
		Assert.Equal(1, once);
		Assert.Equal(3, thrice);
	}

	[Fact]
	public void TimerSetWritesAMemberAfterItsDelay()
	{
		Target target = new Target();
		Timer.Set(1f, target, "alpha", 0.25f);
		Frames(3, 0.3f);
		Assert.Equal(0f, target.alpha);
		// The fourth frame reaches 1.2 seconds, the first total at or past the 1 second delay.
		Frames(1, 0.3f);
		Assert.Equal(0.25f, target.alpha);
	}

	[Fact]
	public void DispatchCallsTheListenersOfItsTypeWithTheTargetSet()
	{
		EventDispatcher dispatcher = new EventDispatcher();
		List<BaseEvent> heard = new List<BaseEvent>();
		EventDispatcher.Listener listener = e => heard.Add(e);
		EventDispatcher.Listener removed = e => heard.Add(null);
		dispatcher.AddListener(Kind.A, listener);
		dispatcher.AddListener(Kind.A, removed);
		dispatcher.RemoveListener(Kind.A, removed);
		// The Kind.B event reaches no listener, and the removed listener is never called, so one
		// entry is left.
		dispatcher.Dispatch(new BaseEvent(Kind.B));
		dispatcher.Dispatch(new BaseEvent(Kind.A, "x"));
		Assert.Single(heard);
		Assert.Same(dispatcher, heard[0].target);
		Assert.Equal("x", heard[0].args[0]);
	}

	[Fact]
	public void ActivityAddCallsOnUpdateEachFrameUntilRemoved()
	{
		Counter counter = new Counter();
		Activity.Add(counter);
		Frames(3);
		Activity.Remove(counter);
		Frames(3);
		Assert.Equal(3, counter.updates);
	}
}
