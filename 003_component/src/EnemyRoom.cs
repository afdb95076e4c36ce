/*
 * An OmniverseEntity subclass that declares no members of its own.
 */
using UnityEngine;

public class EnemyRoom : OmniverseEntity
{
}
