/*
 * Slots of the pad that player one's keymap ties to keyboard keys.
 */
namespace Sasquatch.helpers.input
{
	public enum GamePadKeys
	{
		A, B, X, Start, LeftShoulder, RightShoulder, Up, Down, Left, Right
	}
}
