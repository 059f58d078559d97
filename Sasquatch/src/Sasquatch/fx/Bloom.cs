/*
 * Runs a full-screen "Bloom" shader pass over whatever render target was bound when an instance
 * was built. The effect and sprite batch are static and must be set through the setters before the
 * constructor runs. paint must be called while that sprite batch is begun, and it leaves the batch
 * begun again in immediate, non-premultiplied mode.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Sasquatch.fx
{
    public class Bloom
    {
        private static Effect bloomfx;
        private static SpriteBatch spriteBatch;
        private static Texture2D gradient;

        private int width, height;
        private Vector2 Pan;
        private float Zoom;
        private Texture2D dummyTexture;
        private GraphicsDevice gd;

        public static void setFX(Effect f) { bloomfx = f; }
        public static void setSpriteBatch(SpriteBatch sb) { spriteBatch = sb; }
        public static void setGradient(Texture2D t) { gradient = t; }

        public Bloom(int w, int h, Vector2 pan, float zoom)
        {
            width = w;
            height = h;

            Pan = pan;
            Zoom = zoom;

            // Takes the first bound render target as the source texture, so a render target must
            // be set when this runs.
            dummyTexture = (RenderTarget2D)spriteBatch.GraphicsDevice.GetRenderTargets()[0].RenderTarget;

        }

        public void paint()
        {
            bloomfx.CurrentTechnique = bloomfx.Techniques["Bloom"];

            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);

            // Start the pass
            bloomfx.CurrentTechnique.Passes[0].Apply();

            // Draw a fullscreen sprite to apply the fx
            spriteBatch.Draw(dummyTexture, Vector2.Zero, Color.White);

            spriteBatch.End();

            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);


        }
    }
}
