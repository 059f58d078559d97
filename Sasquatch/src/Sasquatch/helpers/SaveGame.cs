/*
 * Holds one saved game as public serializable fields: name, free text, date, and last level, mode
 * and points.
 */
using System;

namespace Sasquatch.helpers
{
    [Serializable]
    public class SaveGame
    {
        public string Name;
        public string somedata;
        public DateTime Date;
        public int lastLevelPlayed;
        public int lastModePlayed;
        public int lastevelPointsGained;
    }
}
