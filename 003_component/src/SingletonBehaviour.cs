using UnityEngine;

/// <summary>Class defining a singleton behaviour type.</summary>
/// <typeparam name="T">The singleton Unity MonoBehaviour.</typeparam>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;

    /// <summary>Gets the singleton instance.</summary>
    /// <value>The singleton instance.</value>
    public static T Instance
    {
        get
        {
            if (null == SingletonBehaviour<T>.m_instance)
            {
                // An existing scene instance is adopted before a new GameObject is created.
                SingletonBehaviour<T>.m_instance = (T)FindObjectOfType(typeof(T));
                if (null == SingletonBehaviour<T>.m_instance)
                {
                    GameObject go = new GameObject(typeof(T).ToString());
                    SingletonBehaviour<T>.m_instance = go.AddComponent<T>();
                }
            }

            return SingletonBehaviour<T>.m_instance;
        }
    }

    /// <summary>Called when the object becomes enabled and active.</summary>
    protected virtual void OnEnable()
    {
        if (null != SingletonBehaviour<T>.m_instance && this != SingletonBehaviour<T>.m_instance)
        {
            // Only the component is destroyed, so its GameObject stays behind.
            Destroy(this);
        }
    }
}
