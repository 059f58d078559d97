/*
 * Shared entry point for pad input: one static GamePads set, refreshed by Update with the frame's
 * keyboard state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Sasquatch.helpers.input
{
	public static class XInputHelper
	{
		public enum KeyStatus { None, Pressed, Released }

		public static GamePads GamePads = new GamePads ();

		public static void Update (Game game, KeyboardState keyState)
		{
			GamePads.Update (game, keyState);
		}
	}
}
