/*
 * Shows a colored text mesh starting at zero alpha, and hands its Alpha and position to timer and
 * tween helpers to animate it. The object is destroyed afterwards.
 */
using UnityEngine;
using jaldatec.motion;

public class FeedbackLabel : MonoBehaviour
{
	/// <summary>
	/// Reads and writes the material's _Color. Show clones the material first, so this recolors
	/// only this label.
	/// </summary>
	public Color Color {
		get { return renderer.sharedMaterial.GetColor("_Color"); }
		set { renderer.sharedMaterial.SetColor("_Color", value); }
	}
	public float Alpha {
		get { return Color.a; }
		set {
			// Color is a struct, so the alpha is changed on a copy and the whole color is written
			// back.
			var newColor = Color;
			newColor.a = value;
			Color = newColor;
		}
	}
	public string Text {
		get { return GetComponent<TextMesh>().text; }
		set { GetComponent<TextMesh>().text = value; }
	}
	
	public void Show(Color p_color, float p_delay, float p_duration)
	{
		// Without this copy, fading would change every renderer that shares the material.
		renderer.sharedMaterial = Instantiate(renderer.sharedMaterial) as Material;
		Color = p_color;
		Alpha = 0;
		var position = transform.position; position.y += 1.5f;
		jaldatec.system.Timer.Set(p_delay, this, "Alpha", 1f);
        // The helpers receive the members by name, so "Alpha" and "position" must match real
        // members.
        tween.Add(this, "Alpha", 0f, p_delay + p_duration, 0.5f, Cubic.Out);
        tween.Add(transform, "position", position, p_delay, p_duration, Cubic.Out);
        // The object lives twice the total time: a 0.5 s delay and a 1 s duration destroy it after
        // 3 s.
        Destroy(gameObject, (p_duration + p_delay) * 2);
	}
}
