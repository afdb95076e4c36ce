/*
 * An OmniverseEntity subclass declaring no members of its own.
 */
using UnityEngine;

public class OmniverseStoreKit : OmniverseEntity
{
}
