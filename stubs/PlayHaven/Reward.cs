// Stand-in for the PlayHaven SDK's Reward, written for this port: what an ad placement gives the
// player.
namespace PlayHaven
{
	public class Reward
	{
		public int quantity;
	}
}
