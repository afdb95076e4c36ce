/// <summary>
/// The energy shield its Owner raises around himself: while it is up, a hero who touches it takes
/// Damage and is thrown off with Impulse.
/// </summary>
public class Shield : GameZone
{
	#region Variables
	public float Damage;
	public float Impulse;
	#endregion

	#region Methods
	public void Activate()
	{
		gameObject.SetActive(true);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}
	#endregion
}
