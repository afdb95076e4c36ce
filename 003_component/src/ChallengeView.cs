/*
 * An OmniverseEntity subclass whose only member of its own is an empty parameterless constructor.
 */
using UnityEngine;

public class ChallengeView : OmniverseEntity
{
    public ChallengeView()
    {
    }
}
