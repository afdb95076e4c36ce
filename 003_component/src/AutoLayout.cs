/*
 * Overrides the x, y, width and height of the ContainerObject on the same object with the
 * inspector values, but only when the screen's width-to-height ratio is at least Aspect. Each
 * value is applied only if its Change flag is set.
 */
using UnityEngine;

public class AutoLayout : MonoBehaviour
{
	public float Aspect = 0;

	public bool ChangeX = false;
	public float PosX = 0;

	public bool ChangeY = false;
	public float PosY = 0;

	public bool ChangeW = false;
	public float Width = 0;

	public bool ChangeH = false;
	public float Height = 0;

	void Start()
	{
		Utils.InvokeLater(0.05f, Resize);
	}

	void Resize()
	{
		jaldatec.ui.ContainerObject co = GetComponent<jaldatec.ui.ContainerObject>();

		if(!co)
		{
			return;
		}
		
		float screenWidth = Screen.width;		    
		float screenHeight = Screen.height;		 
		float aspect = screenWidth / screenHeight;  

		// For example, a 1920x1080 screen gives 1.78, so the overrides apply with Aspect 1.5 but
		// not with Aspect 2. With Aspect 0 they apply on any screen.
		if(aspect >= Aspect)
		{
			if (ChangeX)
				co.x = PosX;
			if (ChangeY)
				co.y = PosY;
			if (ChangeW)
				co.width = Width;
			if (ChangeH)
				co.height = Height;
		}
	}

}
