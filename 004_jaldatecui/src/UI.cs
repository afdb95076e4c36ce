/*
 * Creates a new GameObject with a built display component of the requested type.
 */
using UnityEngine;

namespace jaldatec.ui {

    public class UI
    {
        public static T Instantiate<T>() where T : DisplayObject
        {
            GameObject obj = new GameObject();
            var dispObj = obj.AddComponent<T>();
            // Build runs before the GameObject is named and returned, so the name reflects the
            // built component.
            dispObj.Build();
            obj.name = dispObj.name;

            return dispObj as T;
        }
    }
}
