using System;

/// <summary>
/// A counter of the profile, saved with it: Value under an integer key (the number of an enum
/// value).
/// </summary>
[Serializable]
public class ProfileContent
{
	public int Key;
	public int Value;

	public int GetKey()
	{
		return Key;
	}

	public void SetKey(int p_key)
	{
		Key = p_key;
	}
}
