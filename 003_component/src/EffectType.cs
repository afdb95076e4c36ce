/// <summary>
/// The effects that the environment plays at a position: hits, deaths, heals, morphs and
/// consumables.
/// </summary>
public enum EffectType
{
	EnemyHit,
	PlayerWeakHit,
	PlayerMediumHit,
	PlayerStrongHit,
	AreaAttack,
	Heal,
	EnemyDeath,
	Morph,
	HpConsumable,
	MpConsumable,
	ReviveConsumable
}
