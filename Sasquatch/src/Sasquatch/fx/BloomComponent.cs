using Microsoft.Xna.Framework;

namespace Sasquatch.fx
{
    /// <summary>
    /// Bloom post-process component: Graphics reads only Enabled to pick the fx buffer
    /// </summary>
    public class BloomComponent : GameComponent
    {
        /// <summary>
        /// Has no Update logic; the component only carries the Enabled flag.
        /// </summary>
        public BloomComponent(Game game) : base(game) { }
    }
}
