using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Input: the receivers turn the mouse, touches and keys into their handler's calls.
/// </summary>
public class InputTests : LevelTest
{
	/// <summary>
	/// A handler for every receiver: it notes the calls it gets.
	/// </summary>
	class Handler : MonoBehaviour, TouchReceiver.IHandler, KeyboardReceiver.IHandler, TapReceiver.IHandler, TouchAnalogReceiver.IHandler
	{
		public readonly List<string> calls = new List<string>();
		public int Priority { get; set; }
		public int CompareTo(TouchReceiver.IHandler p_other) { return Priority.CompareTo(p_other.Priority); }
		public void OnTouchDown(Vector2 p_position) { calls.Add("down " + p_position); }
		public void OnHold(Vector2 p_first, Vector2 p_position) { calls.Add("hold " + p_first + " " + p_position); }
		public void OnTouchUp(List<Vector2> p_positions) { calls.Add("up " + p_positions[0] + " " + p_positions[p_positions.Count - 1]); }
		public void OnKey(KeyboardReceiver p_receiver) { calls.Add("key"); }
		public void OnKeyDown(KeyCode p_key) { calls.Add("keydown " + p_key); }
		public void OnKeyUp(KeyCode p_key) { calls.Add("keyup " + p_key); }
		public void OnTap(Collider p_collider) { calls.Add("tap"); }
		public void OnMove(Vector3 p_move) { calls.Add("move"); }
		public void OnFutureMove(int p_direction) { calls.Add("futuremove"); }
		public void OnAnalogChange(Vector2 p_position) { calls.Add("analog"); }
		public void OnMeleePressed() { calls.Add("melee"); }
		public void OnRangePressed() { calls.Add("range"); }
	}

	/// <summary>
	/// Boots the game and puts a receiver with its handler in the title scene, woken as a scene
	/// wakes it: with its serialized values already set.
	/// </summary>
	static Handler Receiver<T>(out T p_receiver, System.Action<T> p_serialized = null) where T : Component
	{
		Boot();
		GameObject owner = new GameObject("receiver");
		owner.SetActive(false);
		p_receiver = owner.AddComponent<T>();
		if (p_serialized != null) p_serialized(p_receiver);
		Handler handler = owner.AddComponent<Handler>();
		owner.SetActive(true);
		return handler;
	}

	static void Mouse(float p_x, float p_y, bool p_down)
	{
		Input.SetMousePosition(new Vector3(p_x, p_y, 0f));
		Input.SetKey(KeyCode.Mouse0, p_down);
		Frames(1);
	}

	static object Field(object p_target, string p_field)
	{
		return p_target.GetType().GetField(p_field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p_target);
	}

	/// <summary>
	/// A gem lying in the level, as loot leaves it: its touch collider on the touch layer under it.
	/// </summary>
	static GameItem Gem(Vector3 p_position)
	{
		GameObject go = new GameObject("gem");
		go.SetActive(false);
		go.layer = Ben10Layer.TouchItemLayer;
		go.transform.position = p_position;
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<TouchReceiver>();
		GameItem gem = go.AddComponent<GameItem>();
		gem.Type = GameItem.ItemType.Gem;
		GameObject touch = Node(go, "touch");
		touch.layer = TouchLayer;
		touch.AddComponent<SphereCollider>().radius = 0.5f;
		touch.AddComponent<TouchCollider>();
		go.SetActive(true);
		return gem;
	}

	[Fact]
	public void ATapOnAGemCollectsItAndATapOnTheHudLeavesTheHeroWhereHeIs()
	{
		StartLevel();
		int gems = Profile.Money.Gems;
		GameItem gem = Gem(new Vector3(3f, 0.5f, 3f));
		Frames(1);
		Tap(ScreenOf(gem.transform.position));
		Assert.Equal(gems + 1, Profile.Money.Gems);
		Assert.True(gem == null);

		// A HUD button over the ground: the tap is the HUD's and the hero stays.
		Seconds(1f);
		Vector3 start = Ben.transform.position;
		Vector2 screen = ScreenOf(new Vector3(-4f, 0f, 4f));
		BoxCollider button = Add<BoxCollider>(Hud.gameObject, "button");
		button.transform.position = UI.UICamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 5f));
		Tap(screen);
		Seconds(1f);
		Assert.Equal(start, Ben.transform.position);

		// Off the HUD, the same tap sends him there.
		Object.Destroy(button.gameObject);
		Frames(1);
		Tap(screen);
		Seconds(2f);
		Assert.True(Vector3.Distance(new Vector3(-4f, 0f, 4f), Ben.transform.position) < 0.5f, "Ben at " + Ben.transform.position);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATapOnTheNearerOfTwoGemsInLineCollectsItAndAGemIsNoEnemy()
	{
		StartLevel();
		int gems = Profile.Money.Gems;
		GameItem near = Gem(new Vector3(3f, 0.5f, 3f));
		Ray ray = Orbit.Main.ScreenPointToRay(ScreenOf(near.transform.position));
		GameItem far = Gem(ray.GetPoint(Vector3.Distance(ray.origin, near.transform.position) + 3f));
		Frames(1);
		Assert.Null(far.TouchCollider.GetScreenTarget(ScreenOf(far.transform.position), Ben10Layer.EnemyLayer));

		Tap(ScreenOf(near.transform.position));
		Assert.True(near == null);
		Assert.False(far == null);
		Assert.Equal(gems + 1, Profile.Money.Gems);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TouchReceiverTurnsAPressIntoDownHoldAndUpAndABlockedPressIsNoTap()
	{
		TouchReceiver receiver;
		Handler handler = Receiver(out receiver);

		Mouse(100f, 200f, true);
		Mouse(150f, 220f, true);
		Mouse(160f, 230f, true);
		Mouse(170f, 240f, false);
		Frames(2);
		Assert.Equal(new[] { "down (100.0, 200.0)", "hold (100.0, 200.0) (160.0, 230.0)", "up (100.0, 200.0) (170.0, 240.0)" }, handler.calls);

		// A HUD button blocks the touches before the release: the press is not taken as a tap,
		// and no new press starts while the button stays down.
		handler.calls.Clear();
		Mouse(300f, 300f, true);
		Mouse(300f, 300f, true);
		TouchReceiver.BlockTouches();
		Mouse(300f, 300f, true);
		Mouse(300f, 300f, false);
		Frames(1);
		Assert.Equal(new[] { "down (300.0, 300.0)" }, handler.calls);

		// A disabled receiver hears nothing.
		handler.calls.Clear();
		receiver.enabled = false;
		Mouse(10f, 10f, true);
		Mouse(10f, 10f, false);
		Assert.Empty(handler.calls);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void KeyboardReceiverSendsItsKeysDownAndUpAndPollsEveryFrame()
	{
		KeyboardReceiver receiver;
		Handler handler = Receiver(out receiver, r => r.KeySet = new List<KeyCode> { KeyCode.Alpha1, KeyCode.Q });

		Input.SetKey(KeyCode.Alpha1, true);
		Input.SetKey(KeyCode.W, true);
		Frames(1);
		Assert.True(receiver[KeyCode.Alpha1]);
		Assert.False(receiver[KeyCode.W]);
		Assert.False(receiver[KeyCode.Q]);
		Frames(1);
		Input.SetKey(KeyCode.Alpha1, false);
		Frames(1);
		Assert.False(receiver[KeyCode.Alpha1]);
		Assert.Equal(new[] { "keydown Alpha1", "key", "key", "keyup Alpha1", "key" }, handler.calls);

		// On a multi-touch device the keyboard is not read.
		handler.calls.Clear();
		Input.multiTouchEnabled = true;
		Input.SetKey(KeyCode.Q, true);
		Frames(2);
		Assert.Empty(handler.calls);
		Assert.False(receiver[KeyCode.Q]);
	}

	[Fact]
	public void TapAndAnalogReceiversOnlyTrackTheirButtonsAndStickAndNeverCallTheirHandlers()
	{
		TapReceiver tap;
		Handler tapHandler = Receiver(out tap);
		GameObject analogOwner = new GameObject("analog");
		analogOwner.SetActive(false);
		TouchAnalogReceiver analog = analogOwner.AddComponent<TouchAnalogReceiver>();
		analog.AnalogBackground = analog.AnalogStick = analog.ButtonMelee = analog.ButtonRange = new Texture2D(64, 64, TextureFormat.ARGB32, false);
		Handler analogHandler = analogOwner.AddComponent<Handler>();
		analogOwner.SetActive(true);

		// Touches on the Change buttons: 100 x 100, 10 pixels from the right, four button heights up
		// for the tap receiver, three range button heights for the analog one.
		Input.SetTouches(new Touch { position = new Vector2(Screen.width - 60f, 360f), tapCount = 1 }, new Touch { position = new Vector2(Screen.width - 60f, 150f), tapCount = 1 });
		Frames(1);
		Assert.True((bool)Field(tap, "m_changeActive"));
		Assert.True((bool)Field(analog, "m_changeActive"));
		Assert.False((bool)Field(analog, "m_analogVisible"));

		// The stick shows where a touch starts in the left quarter and follows it until released.
		Input.SetTouches(new Touch { position = new Vector2(100f, 100f), tapCount = 1 });
		Frames(1);
		Assert.False((bool)Field(tap, "m_changeActive"));
		Assert.True((bool)Field(analog, "m_analogVisible"));
		Assert.Equal(new Vector2(100f, 100f), (Vector2)Field(analog, "m_analogCenter"));
		Input.SetTouches(new Touch { position = new Vector2(400f, 150f), tapCount = 1 });
		Frames(1);
		Assert.Equal(new Vector2(400f, 150f), (Vector2)Field(analog, "m_analogPosition"));
		Input.SetTouches();
		Frames(1);
		Assert.False((bool)Field(analog, "m_analogVisible"));
		Assert.Empty(tapHandler.calls);
		Assert.Empty(analogHandler.calls);
		Assert.Empty(Engine.exceptions);
	}
}
