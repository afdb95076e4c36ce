/*
 * Keeps a static stack of enabled back-button components and, when Escape is pressed, simulates a
 * press and release on the top live one. The first Awake creates a manager instance kept across
 * scene loads; its Update prunes destroyed or inactive entries and fires the simulated touch.
 * Other instances push themselves when enabled and, in PopStack mode, pop themselves when pressed
 * or clicked while on top.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBackButton : MonoBehaviour {
	public enum Actions
	{
        PopStack = 0,
		KeepStack = 1,
    }
    public Actions actionOnBack;
    UICamera.MouseOrTouch myTouch = new UICamera.MouseOrTouch();
	
    // containts (references to) UIBackButtons
    static Stack<UIBackButton> stack;
	
    static UIBackButton manager = null;
	
    // means that only one manager is created
    static bool firstTimeInit = true;

    static UIBackButton()
    {
        stack = new Stack<UIBackButton>();
    }
	
    void Awake()
    {
        if (firstTimeInit == true)
        {
            firstTimeInit = false;

            // AddComponent runs the new instance's Awake and OnEnable at once; firstTimeInit is
            // already false so no second manager is made, and its OnEnable pushes it first,
            // leaving it at the bottom of the stack.
            manager = new GameObject("_UIBackButton Manager").AddComponent<UIBackButton>();
            DontDestroyOnLoad(manager);
        }
    }

    void OnEnable()
    {
        stack.Push(this);
    }
    
    public static bool stackEmpty
    {
        get
        {
            UIBackButton peek = stack.Peek();
            // The manager sitting on top means no real button is waiting, so that counts as empty.
            if (peek && peek != manager)
            {
                return false;
            }
            return true;
        }
    }

    void OnPress(bool pressed)
    {
        if (actionOnBack == Actions.PopStack)
        {
            if (pressed == true && stack.Peek() == this)
            {
                stack.Pop();
            }
        }
    }

    void OnClick()
    {
        if (actionOnBack == Actions.PopStack)
        {
            if (stack.Peek() == this)
            {
                stack.Pop();
            }
        }
    }
    void MakeTouch(GameObject p_target, bool p_state)
    {
        // set up a fake touch (to mimick the android behaviour)
        UICamera.currentTouchID = -100;
        UICamera.currentTouch = myTouch;
        UICamera.selectedObject = p_target;
        UICamera.currentTouch.current = UICamera.selectedObject;
		
        UICamera cam = UICamera.mainCamera.GetComponent<UICamera>();
        // Called with true then false, this mimics a press followed by a release on the target.
        cam.ProcessTouch(p_state, !p_state);

        if (p_state == false)
        {
            // destroy the fake touch event
            UICamera.currentTouch = null;
        }
    }
    void Update()
    {
        if (manager == this)
        {
            UIBackButton btn = stack.Peek();

            // get rid of destroyed or inactive buttons
            while (btn == null || btn.gameObject.activeInHierarchy == false)
            {
                stack.Pop();
                btn = stack.Peek();
            }

            // the escape key is also sent by the Android back button
            if (btn && btn != manager && Input.GetKeyDown(KeyCode.Escape) == true)
            {
                MakeTouch(btn.gameObject, true);
                MakeTouch(btn.gameObject, false);
            }
        }
    }
	
}
