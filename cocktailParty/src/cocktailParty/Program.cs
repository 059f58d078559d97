/*
 * Sets the global screen settings to a windowed 1280×720 back buffer at scale 1 and 50 frames per
 * second, then runs the game object until it exits and disposes it.
 */
using Microsoft.Xna.Framework;
using Sasquatch;
using Sasquatch.helpers;

namespace COCKTAILPARTY
{
	internal static class Program
	{
		private static void Main(string[] args)
		{
			GameConstants.IsFullScreen = false;
			GameConstants.BackBufferW = 1280;
			GameConstants.BackBufferH = 720;
			GameConstants.ScreenScaleX = 1f;
			GameConstants.ScreenScaleY = 1f;
			GameConstants.ScreenW = 1280;
			GameConstants.ScreenH = 720;
			GameConstants.FPS = 50;
			using (MidletEncapsulator game = new MidletEncapsulator())
			{
				game.Run();
			}
		}
	}
}
