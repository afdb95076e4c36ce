/// <summary>
/// The egg an enemy hatches from: the enemy comes Delay seconds after the egg appears, and the
/// egg goes then.
/// </summary>
public class SpawnEffect : OmniverseEntity
{
	#region Variables
	public float Delay = 3f;
	#endregion

	#region Behaviour Methods
	private void Start()
	{
		Destroy(gameObject, Delay);
	}
	#endregion
}
