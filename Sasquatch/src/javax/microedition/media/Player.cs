/*
 * Plays cues from an XACT sound bank through static methods. setPlayer must come first. start
 * plays a cue as an effect, and startTheme stops what is playing before starting its theme cue.
 * Only the latest effect cue and the latest theme cue are kept, so stop halts just those two.
 */
using Microsoft.Xna.Framework.Audio;

namespace javax.microedition.media
{
    /// <summary>
    /// Plays the cues of the XACT sound bank handed over by the game.
    /// </summary>
    public class Player
    {
        private static SoundBank soundBank;
        private static Cue effect;
        private static Cue theme;

        public static void setPlayer(SoundBank sb)
        {
            soundBank = sb;
        }

        public static void start(string cue)
        {
            effect = soundBank.GetCue(cue);
            effect.Play();
        }

        public static void startTheme(string cue)
        {
            stop();
            theme = soundBank.GetCue(cue);
            theme.Play();
        }

        public static void stop()
        {
            if (effect != null) effect.Stop(AudioStopOptions.Immediate);
            if (theme != null) theme.Stop(AudioStopOptions.Immediate);
        }
    }
}
