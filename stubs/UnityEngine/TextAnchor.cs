// Stand-in for the engine's TextAnchor, written for this port: where text sits in its rect, by row
// (upper, middle, lower) then column (left, center, right).
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}
}
