/// <summary>
/// The game's physics layers (user layers start at 8), and the bit masks of those that raycasts
/// and triggers look for.
/// </summary>
public static class Ben10Layer
{
	public const int PlayerLayer = 8;
	public const int EnemyLayer = 9;
	/// <summary>
	/// A hero that follows the other one instead of taking the touches.
	/// </summary>
	public const int HollowLayer = 10;
	public const int TouchItemLayer = 11;
	public const int ActionLayer = 12;

	public const int PlayerLayerBit = 1 << PlayerLayer;
	public const int HollowLayerBit = 1 << HollowLayer;
	/// <summary>
	/// Layer 13, of the touch colliders that the actors and items carry.
	/// </summary>
	public const int TouchLayerBit = 1 << 13;
}
