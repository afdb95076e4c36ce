using UnityEngine;

/// <summary>
/// Marks an object that the room camera keeps in frame (FramePlayersBehaviour).
/// </summary>
public class FramePlayerTarget : MonoBehaviour
{
}
