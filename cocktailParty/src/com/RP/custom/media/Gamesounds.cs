/*
 * Wraps the static media Player with two switches, MUSICSTATE and SOUNDSTATE, which are static and
 * so shared by every instance. Effects are chosen by a zero-based index into FXfile and themes by
 * a one-based index into Themes. An empty name in either table plays nothing.
 */
using System;
using javax.microedition.lcdui;


namespace com.RP.custom.media
{
    public class gamesounds
    {
        public static bool MUSICSTATE = true;
        public static bool SOUNDSTATE = true;
        private static String[] Themes = { "", "", "" };
        private static String[] FXfile = { "menu", "touch", "start", "back", "", "", "", "", "", "", "", "", "" };
        
        public gamesounds(String Path, COCKTAILPARTY.gamecanvas c)
        {
        }

        /// <summary>
        /// nT is zero-based, so 0 plays the first entry; an index outside 0..12 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public void playSoundFX(int nT)
        {
            if (!SOUNDSTATE) return; 
            if (FXfile[nT] == "") return;
            
            
            javax.microedition.media.Player.start(FXfile[nT]);
        }

        /// <summary>
        /// nT is one-based: playTheme(1) reads Themes[0], and 0 or values above 3 throw
        /// IndexOutOfRangeException.
        /// </summary>
        public void playTheme(int nT)
        {
            if (!MUSICSTATE) return;
            if (Themes[nT - 1] == "") return;
            javax.microedition.media.Player.startTheme(Themes[nT-1]);
        }

        public void stopCurrentSoundFX()
        {
            javax.microedition.media.Player.stop();
        }

        public void pushMediaTime()
        {
        }

        public void popMediaTime()
        {
        }

        public void destroyTheme()
        {
            javax.microedition.media.Player.stop();
        }

        public bool getThemeState()
        {
            return MUSICSTATE;
        }

        public bool getSoundState()
        {
            return SOUNDSTATE;
        }

        public static void setSoundState (bool soundsstate)
        {

        }

        public void bgm(int theme)
        {
        }

        /// <summary>
        /// Turning music off also stops the player at once; turning effects off only blocks later
        /// playSoundFX calls.
        /// </summary>
        public static void managesounds(bool aMusicstate, bool aSoundsstate)
        {
            MUSICSTATE = aMusicstate;
            SOUNDSTATE = aSoundsstate;

            if (!aMusicstate) javax.microedition.media.Player.stop();
        }

        public void preload()
        {
        }

        public bool createPlayer(int i, int ttp, string type, string mime)
        {
            return true;
        }
    }


}
