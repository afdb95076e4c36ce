using System;

/// <summary>
/// An achievement: each subclass counts the game events it cares about in Step and is complete
/// once Step reaches Total. The achievement controller makes one of each subclass, calls
/// Initialize, and saves and loads their progress as text.
/// </summary>
public class GameAchievement : OmniverseEntity
{
	#region Variables
	public int Step;
	public int Total;
	public bool IsBadge;
	public int Order;
	/// <summary>
	/// Localization keys, and the badge sprite; Initialize names them after the class.
	/// </summary>
	public string Title;
	public string Description;
	public string SpriteName;
	#endregion

	#region Properties
	/// <summary>
	/// The class name, which the saved progress is matched by.
	/// </summary>
	public string Class
	{
		get { return GetType().Name; }
	}

	public bool IsComplete
	{
		get { return Step >= Total; }
	}
	#endregion

	#region Methods
	/// <summary>
	/// Sets the defaults; subclasses then set Total, IsBadge and Order.
	/// </summary>
	public virtual void Initialize()
	{
		Title = "achievementName_" + Class;
		Description = "achievementDescription_" + Class;
		SpriteName = "badge_" + Class;
	}

	public virtual void OnGameEvent(AchievementController p_controller, GameEvent p_event, params object[] p_args)
	{
	}

	/// <summary>
	/// The progress as comma-separated "name:value" fields, the class second, for example
	/// "step:3,class:Brainpower".
	/// </summary>
	public virtual string Serialize()
	{
		return "step:" + Step + ",class:" + Class;
	}

	/// <summary>
	/// Reads what Serialize wrote; the text may start with a line break.
	/// </summary>
	public void Load(string p_token)
	{
		foreach (string field in p_token.Split(','))
		{
			string[] pair = field.Trim().Split(':');
			if (pair.Length == 2) Load(pair[0], pair[1]);
		}
	}

	protected virtual void Load(string p_name, string p_value)
	{
		if (p_name == "step") Step = int.Parse(p_value);
	}
	#endregion
}
