namespace jaldatec.motion
{
	/// <summary>
	/// Cubic easing: In starts slow, Out ends slow.
	/// </summary>
	public static class Cubic
	{
		public static float In(float p_ratio)
		{
			return p_ratio * p_ratio * p_ratio;
		}

		public static float Out(float p_ratio)
		{
			p_ratio -= 1f;
			return p_ratio * p_ratio * p_ratio + 1f;
		}
	}
}
