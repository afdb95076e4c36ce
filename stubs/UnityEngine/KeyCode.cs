// Stand-in for the engine's KeyCode, written for this port: the keys the game reads, with the
// engine's numbers (ASCII for printable keys, mouse buttons from 323).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		E = 101,
		Q = 113,
		R = 114,
		W = 119,
		Keypad0 = 256,
		LeftControl = 306,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}
}
