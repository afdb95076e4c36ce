/*
 * A puzzle whose only behaviour is to turn off player input when it begins.
 */
using UnityEngine;

public class BlockPuzzle : GamePuzzle
{	
	public override void OnBegin()
	{
		application.Game.Player.DisableInput();
	}
}
