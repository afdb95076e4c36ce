using UnityEngine;

/// <summary>
/// The colour tint of a character, added to each one as it wakes; nothing in the game sets a tint
/// through it.
/// </summary>
public class TintController : MonoBehaviour
{
}
