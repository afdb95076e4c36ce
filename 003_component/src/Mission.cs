/// <summary>
/// A mission: an achievement of a block (1 to 7). The missions of one block are active together
/// until all of them are complete; Active is saved with the progress.
/// </summary>
public class Mission : GameAchievement
{
	#region Variables
	public bool Active;
	public int Block;
	#endregion

	#region Methods
	/// <summary>
	/// Clears the progress and deactivates the mission.
	/// </summary>
	public void Reset()
	{
		Step = 0;
		Active = false;
	}

	public override string Serialize()
	{
		return base.Serialize() + ",active:" + Active;
	}

	protected override void Load(string p_name, string p_value)
	{
		base.Load(p_name, p_value);
		if (p_name == "active") Active = bool.Parse(p_value);
	}
	#endregion
}
