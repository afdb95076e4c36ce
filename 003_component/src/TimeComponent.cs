using UnityEngine;

/// <summary>
/// The application's time component; OmniverseApplication adds one to itself when the scene has
/// none. Nothing reads it yet.
/// </summary>
public class TimeComponent : MonoBehaviour
{
}
