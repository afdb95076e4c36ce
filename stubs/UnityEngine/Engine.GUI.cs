// The engine stand-in's IMGUI pass, written for this port: each frame it turns the frame's input
// into IMGUI events (mouse downs and ups per button, key downs and ups, the scroll wheel, the typed
// characters), then a Layout and a Repaint event, and sends OnGUI to the running scripts for each,
// with Event.current set to it. The mouse position goes from the engine's pixels (y up from the
// bottom) to IMGUI's (y down from the top).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void RunGUI()
		{
			List<Event> __events = new List<Event>();
			for (int i = 0; i < 3; i++)
			{
				if (Input.GetKeyDown(KeyCode.Mouse0 + i)) __events.Add(new Event { type = EventType.MouseDown, button = i });
				if (Input.GetKeyUp(KeyCode.Mouse0 + i)) __events.Add(new Event { type = EventType.MouseUp, button = i });
			}
			foreach (KeyCode __key in Enum.GetValues(typeof(KeyCode)))
			{
				if (__key >= KeyCode.Mouse0 && __key <= KeyCode.Mouse2) continue;
				if (Input.GetKeyDown(__key)) __events.Add(new Event { type = EventType.KeyDown, keyCode = __key, character = Character(__key) });
				if (Input.GetKeyUp(__key)) __events.Add(new Event { type = EventType.KeyUp, keyCode = __key });
			}
			float __wheel = Input.TakeScrollWheel();
			if (__wheel != 0f) __events.Add(new Event { type = EventType.ScrollWheel, delta = new Vector2(0f, __wheel) });
			foreach (char __character in Input.inputString) __events.Add(new Event { type = EventType.KeyDown, character = __character });
			__events.Add(new Event { type = EventType.Layout });
			__events.Add(new Event { type = EventType.Repaint });

			Vector2 __mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			foreach (Event __event in __events)
			{
				__event.mousePosition = __mouse;
				Event.current = __event;
				GUI.BeginEvent();
				GUILayout.BeginEvent();
				SendOnGUI();
			}
			Event.current = null;
		}

		/// <summary>
		/// The character that a key types with its key-down event.
		/// </summary>
		static char Character(KeyCode p_key)
		{
			switch (p_key)
			{
				case KeyCode.Return: return '\n';
				case KeyCode.Tab: return '\t';
				default: return '\0';
			}
		}

		/// <summary>
		/// Puts the engine's static state back to a fresh start: one implementation of this hook may
		/// exist, so every area that keeps such state adds its reset here.
		/// </summary>
		static partial void ResetModules()
		{
			Event.current = null;
			GUI.Reset();
			GL.Reset();
			Input.TakeScrollWheel();
			AudioListener.volume = 1f;
			AudioSettings.outputSampleRate = 44100;
		}
	}
}
