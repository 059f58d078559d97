/*
 * Holds the game's global display settings as static, settable values: a 240 by 308 logical
 * screen, a scale of 2 on each axis, a back buffer size derived from those, windowed mode, 25
 * frames per second and a screen offset. The Graphics constructor reads them, so changes must be
 * made before it runs.
 */
using Microsoft.Xna.Framework;

namespace Sasquatch.helpers
{
    public static class GameConstants
    {
        #region "Constants - set multipliers etc here"
        // !! EDIT THESE VALUES !!//
        //


        private static float screenScaleX = 2f;
        private static float screenScaleY = 2f;

        /// <summary>
        /// Logical resolution in game pixels; the scale factors map it onto the real back buffer.
        /// </summary>
        private static int screenW = 240;
        private static int screenH = 308;

        private static bool isFullScreen = false;
        /// <summary>
        /// Computed once during static initialization, e.g. 240 × 2 = 480 and 308 × 2 = 616, so
        /// setting ScreenW or ScreenScaleX later does not update it. These lines must stay below
        /// the fields they read, because static initializers run in textual order and would
        /// otherwise see zero.
        /// </summary>
        private static int backBufferW = (int)(GameConstants.ScreenW * GameConstants.ScreenScaleX);
        private static int backBufferH = (int)(GameConstants.ScreenH * GameConstants.ScreenScaleY);

        private static int fPS = 25;

        private static int SCREENOFFSETx = 0;
        private static int SCREENOFFSETy = 0;

        public static bool IsFullScreen
        {
            get { return GameConstants.isFullScreen; }
            set { GameConstants.isFullScreen = value; }
        }

        public static int ScreenW
        {
            get { return GameConstants.screenW; }
            set { GameConstants.screenW = value; }
        }

        public static int ScreenH
        {
            get { return GameConstants.screenH; }
            set { GameConstants.screenH = value; }
        }

        public static float ScreenScaleX
        {
            get { return GameConstants.screenScaleX; }
            set { GameConstants.screenScaleX = value; }
        }

        public static float ScreenScaleY
        {
            get { return GameConstants.screenScaleY; }
            set { GameConstants.screenScaleY = value; }
        }

        public static int BackBufferW
        {
            get { return GameConstants.backBufferW; }
            set { GameConstants.backBufferW = value; }
        }

        public static int BackBufferH
        {
            get { return GameConstants.backBufferH; }
            set { GameConstants.backBufferH = value; }
        }

        public static int FPS
        {
            get { return GameConstants.fPS; }
            set { GameConstants.fPS = value; }
        }

        public static int SCREENOFFSETX
        {
            get { return SCREENOFFSETx; }
            set { SCREENOFFSETx = value; }
        }

        public static int SCREENOFFSETY
        {
            get { return SCREENOFFSETy; }
            set { SCREENOFFSETy = value; }
        }

        #endregion
    }
}
