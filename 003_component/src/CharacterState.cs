/// <summary>
/// The state of a character's state machine. Idle comes first, as the state a character starts in.
/// </summary>
public enum CharacterState
{
	Idle,
	CombatIdle,
	Run,
	AttackBegin,
	Attack,
	AttackEnd,
	Action,
	Hit,
	EnterBattle,
	Morph,
	Custom,
	Emit,
	Taunt,
	Recover,
	Stun,
	Death
}
