/*
 * Drives UI components through simulated mouse and keyboard input and checks their looks, events,
 * layout and child management. Each test builds components with UI.Instantiate, adds them to the
 * stage made in the constructor, then alternates input helpers with Frames from EngineTest before
 * asserting. The input helpers work in stage pixels: MoveTo flips y for Input, and Press and Click
 * rely on the mouse having been placed first.
 */
using System.Collections.Generic;
using jaldatec.ui;
using jaldatec.ui.component;
using UnityEngine;
using Xunit;

public class UiTests : EngineTest
{
	/// <summary>
	/// xUnit builds a new instance for each fact, so every test starts with its own stage.
	/// </summary>
	readonly Stage m_stage;

	public UiTests()
	{
		m_stage = UI.Instantiate<Stage>();
	}

	static Texture2D NewTexture()
	{
		return new Texture2D(8, 8, TextureFormat.ARGB32, false);
	}

	/// <summary>
	/// Gives the looks of a button the textures that a scene would give them.
	/// </summary>
	static void Skin(ContainerObject p_component, params string[] p_looks)
	{
		// Looks are reached through the dotted child paths of the container indexer, the same
		// lookup the container test checks with "panel.b.label".
		foreach (string __look in p_looks) p_component[__look].Cast<Sprite>().texture = NewTexture();
	}

	/// <summary>
	/// Puts the mouse at a point of the stage (IMGUI pixels, y down) and lets the stage see it.
	/// </summary>
	static void MoveTo(float p_x, float p_y)
	{
		// Input takes y upwards from the bottom, so y is mirrored: with a screen 600 high, a stage
		// y of 110 becomes 490.
		Input.SetMousePosition(new Vector3(p_x, Screen.height - p_y, 0f));
		Frames(2);
	}

	static void Press(bool p_down)
	{
		Input.SetKey(KeyCode.Mouse0, p_down);
		Frames(1);
	}

	static void Click(float p_x, float p_y)
	{
		MoveTo(p_x, p_y);
		Press(true);
		Press(false);
		// The extra frame after release matches the first test, which waits one frame before the
		// click event is in its list.
		Frames(1);
	}

	[Fact]
	public void ClickOnAButtonRaisesDownUpAndClickAndChangesItsLook()
	{
		Button button = UI.Instantiate<Button>();
		button.AddState("over");
		button.AddState("down");
		Skin(button, "content.none", "content.over", "content.down");
		button.position = new Vector2(100f, 100f);
		// The button spans x 100 to 180 and y 100 to 130, so the mouse at 120, 110 falls inside
		// it.
		button.size = new Vector2(80f, 30f);
		m_stage.AddChild(button);
		List<UIEvent.Type> events = new List<UIEvent.Type>();
		// Only events whose target is the button itself are kept, so the sequence compares
		// exactly.
		DisplayObject.Listener record = e => { if (e.target == button) events.Add(e.type); };
		button.AddListener(UIEvent.Type.MOUSE_DOWN, record);
		button.AddListener(UIEvent.Type.MOUSE_UP, record);
		button.AddListener(UIEvent.Type.MOUSE_CLICK, record);

		MoveTo(120f, 110f);
		Assert.Equal("over", button.state);
		Press(true);
		Assert.Equal("down", button.state);
		Assert.Equal(1f, button.GetState("down").alpha);
		Assert.Equal(-0.1f, button.GetState("none").alpha);
		Press(false);
		Frames(1);
		Assert.Equal(new[] { UIEvent.Type.MOUSE_DOWN, UIEvent.Type.MOUSE_UP, UIEvent.Type.MOUSE_CLICK }, events);
		Assert.Equal("over", button.state);
	}

	[Fact]
	public void CheckBoxFlipsOncePerClick()
	{
		CheckBox box = UI.Instantiate<CheckBox>();
		Skin(box, "content.none", "content.toggle_none");
		// With no position set, the click at 10, 10 is expected to land in this box.
		box.size = new Vector2(20f, 20f);
		m_stage.AddChild(box);

		Click(10f, 10f);
		Assert.True(box.toggle);
		Assert.Equal(1f, box.GetState("toggle_none").alpha);
		Click(10f, 10f);
		Assert.False(box.toggle);
		Assert.Equal(1f, box.GetState("none").alpha);
	}

	[Fact]
	public void SliderRatioFollowsADragAndEasesWhenSmoothed()
	{
		Slider slider = UI.Instantiate<Slider>();
		Skin(slider, "slide.content.none", "track.content.none");
		slider.position = new Vector2(100f, 100f);
		m_stage.AddChild(slider);
		int changes = 0;
		slider.AddListener(UIEvent.Type.CHANGE, e => changes++);

		// The slider is 20 x 100 and vertical; its slide, 25 high, leaves 75 pixels of travel.
		MoveTo(110f, 110f);
		Press(true);
		MoveTo(110f, 160f);
		Press(false);
		// The drag moves 50 of the 75 pixels of travel, so the ratio is about 0.6667, compared to
		// 4 decimals.
		Assert.Equal(50f / 75f, slider.ratio, 4);
		Assert.True(changes > 0);

		slider.smooth = 0.9f;
		slider.ratio = 1f;
		// With smoothing the ratio eases over frames, yet after 60 frames it must equal 1 exactly,
		// not just come close.
		Frames(60);
		Assert.Equal(1f, slider.ratio);

		// Turned horizontal, the slider is 100 x 20 and its slide, 25 long, spans its height.
		slider.direction = Slider.Direction.HORIZONTAL;
		Rect slide = slider.GetChildByName("slide").rect;
		Assert.Equal(new Vector2(25f, 20f), new Vector2(slide.width, slide.height));
		// Changing direction must keep the ratio already reached.
		Frames(60);
		Assert.Equal(1f, slider.ratio);
	}

	[Fact]
	public void PaneScrollsItsContentWithTheWheel()
	{
		Pane pane = UI.Instantiate<Pane>();
		pane.position = new Vector2(100f, 100f);
		pane.size = new Vector2(100f, 100f);
		ContainerObject list = UI.Instantiate<ContainerObject>();
		list.size = new Vector2(100f, 300f);
		pane.content.AddChild(list);
		m_stage.AddChild(pane);
		// The pane covers 100 to 200 on both axes, so the mouse at its centre is over it when the
		// wheel turns.
		MoveTo(150f, 150f);
		int changes = 0;
		float changedAt = 0f;
		// changedAt keeps the content offset seen by the latest CHANGE, so it shows where the last
		// notice was sent.
		pane.AddListener(UIEvent.Type.CHANGE, e => { changes++; changedAt = pane.content.y; });

		// A step of 10 pixels, over 200 pixels of content beyond the mask.
		Input.SetScrollWheel(3f);
		Frames(1);
		Assert.Equal(10f, pane.scrollY, 4);
		Assert.Equal(-10f, pane.content.y, 4);
		Assert.Equal(1, changes);

		// Smoothed, the content eases to its target, settles on it and tells so.
		pane.smooth = 0.9f;
		pane.ratioY = 1f;
		Frames(60);
		Assert.Equal(1f, pane.ratioY);
		// At ratioY 1 the content has moved by all 200 hidden pixels, and the last CHANGE came
		// only once it was there.
		Assert.Equal(-200f, changedAt);
	}

	[Fact]
	public void TabStepsToTheNextOfItsGroupInTabIndexOrder()
	{
		Frames(1);
		TabStop(0);
		InteractiveObject b = TabStop(1);
		Frames(1);

		// A copy of b, kept inactive, joins the group only when given its index: after b.
		InteractiveObject c = (InteractiveObject)Object.Instantiate(b);
		c.gameObject.SetActive(false);
		m_stage.AddChild(c);
		c.tabIndex = 2;
		// Tab is pressed with b focused, so the next stop by index in group "form" is the copy
		// with index 2.
		m_stage.focus = b;
		Input.SetKey(KeyCode.Tab, true);
		Frames(1);
		Assert.Same(c, m_stage.focus);
	}

	InteractiveObject TabStop(int p_index)
	{
		InteractiveObject stop = UI.Instantiate<InteractiveObject>();
		m_stage.AddChild(stop);
		stop.tabIndex = p_index;
		stop.tabGroup = "form";
		return stop;
	}

	[Fact]
	public void TextFieldInputDispatchesChangeThatCanBeDiscardedAndApplyOnEnter()
	{
		TextField field = UI.Instantiate<TextField>();
		field.type = TextField.Type.INPUT;
		field.autoSize = TextField.AutoSize.NONE;
		field.position = new Vector2(10f, 10f);
		field.size = new Vector2(200f, 20f);
		m_stage.AddChild(field);
		List<string> changes = new List<string>();
		int applies = 0;
		field.AddListener(UIEvent.Type.CHANGE, e =>
		{
			// The second event argument carries the text after the keystroke.
			changes.Add((string)e.args[1]);
			// Discarding on the "!" keystroke still lets listeners see "ab!", but the field keeps
			// "ab".
			if (((string)e.args[1]).EndsWith("!")) field.Discard();
		});
		field.AddListener(UIEvent.Type.APPLY, e => applies++);

		// The point 50, 20 lies inside the field, which spans 10 to 210 by 10 to 30, so the click
		// gives it the keyboard.
		Click(50f, 20f);
		Input.Type("ab!");
		Frames(1);
		Assert.Equal(new[] { "a", "ab", "ab!" }, changes);
		Assert.Equal("ab", field.text);
		Input.SetKey(KeyCode.Return, true);
		Frames(1);
		Assert.Equal(1, applies);
	}

	[Fact]
	public void TextInputShowsItsCaptionWhileEmpty()
	{
		TextInput input = UI.Instantiate<TextInput>();
		input.caption = "Name";
		input.position = new Vector2(10f, 10f);
		input.size = new Vector2(200f, 20f);
		m_stage.AddChild(input);

		Frames(1);
		Assert.Equal("Name", input.field.text);
		// While empty the field shows the caption at half alpha, and isEmpty still reports no
		// text.
		Assert.Equal(0.5f, input.field.alpha);
		Assert.True(input.isEmpty);
		Click(50f, 20f);
		Assert.Equal("", input.field.text);
		Assert.Equal(1f, input.field.alpha);
		// Clicking far outside the input takes its focus away, and the caption comes back.
		Click(500f, 500f);
		Assert.Equal("Name", input.field.text);
		Assert.Equal(0.5f, input.field.alpha);
	}

	[Fact]
	public void CollectionLaysItsChildrenOutInARowThatWraps()
	{
		Collection collection = UI.Instantiate<Collection>();
		collection.layout = collection.layout & Collection.Layout.HORIZONTAL & Collection.Layout.FREE;
		collection.fitElements = true;
		// Two 30-wide items fill 60 of the 70 pixels; a third would reach 90, so it wraps to the
		// next row at the item height of 10.
		collection.size = new Vector2(70f, 100f);
		ContainerObject[] items = new ContainerObject[3];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = UI.Instantiate<ContainerObject>();
			items[i].size = new Vector2(30f, 10f);
			collection.AddChild(items[i]);
		}
		m_stage.AddChild(collection);

		Frames(2);
		Assert.Equal(new Vector2(0f, 0f), items[0].position);
		Assert.Equal(new Vector2(30f, 0f), items[1].position);
		Assert.Equal(new Vector2(0f, 10f), items[2].position);
	}

	[Fact]
	public void ContainerManagesItsChildrenAndFindsThemByPath()
	{
		ContainerObject panel = Named<ContainerObject>("panel");
		ContainerObject a = Named<ContainerObject>("a"), b = Named<ContainerObject>("b"), c = Named<ContainerObject>("c");
		TextField label = Named<TextField>("label");
		m_stage.AddChild(panel);
		panel.AddChild(a);
		panel.AddChild(b);
		panel.AddChild(c);
		b.AddChild(label);

		// A new child goes before the last one; the order outlives the rebuild from the transforms at Start.
		Frames(1);
		Assert.Equal(new DisplayObject[] { b, c, a }, new[] { panel[0], panel[1], panel[2] });
		Assert.Same(label, m_stage["panel.b.label"]);
		Assert.Null(m_stage["panel.c.label"]);
		Assert.Equal("panel.b.label", m_stage.Path(label));
		Assert.True(m_stage.Contains(label));
		// Contains searches the whole subtree, while IsChild only checks direct children.
		Assert.False(m_stage.IsChild(label));

		panel.ToFront(b);
		Assert.Same(b, panel[2]);
		// Adding label to a moves it out of b, as the count of b then shows.
		a.AddChild(label);
		Assert.Same(label, panel["a.label"]);
		Assert.Equal(0, b.numChildren);
		// Passing true also destroys c; after the next frame Unity's equality reports the
		// destroyed object as null.
		panel.RemoveChild(c, true);
		// Without the flag, a is only detached and keeps existing with no parent.
		panel.RemoveChild(a);
		Frames(1);
		Assert.Equal(1, panel.numChildren);
		Assert.True(c == null);
		Assert.Null(a.parent);
		Assert.Null(m_stage["panel.a.label"]);
		// Errors caught by the engine during these steps would land in this list.
		Assert.Empty(Engine.exceptions);
	}

	static T Named<T>(string p_name) where T : DisplayObject
	{
		T __object = UI.Instantiate<T>();
		// The name is the segment that the path lookups and Path match on.
		__object.name = p_name;
		return __object;
	}

	[Fact]
	public void InstantiateBuildsANamedComponent()
	{
		LabelButton button = UI.Instantiate<LabelButton>();
		// The component and its game object both take the type name.
		Assert.Equal("LabelButton", button.name);
		Assert.Equal(button.name, button.gameObject.name);

		// Built: its resting look carries the label.
		button.field = "Play";
		Assert.Equal("Play", button["content.none.field"].Cast<TextField>().text);
	}
}
