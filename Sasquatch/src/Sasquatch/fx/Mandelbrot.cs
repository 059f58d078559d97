/*
 * Draws a full-area shader effect through a shared SpriteBatch and moves its view a little on
 * every call. The effect, batch and gradient are static, so all instances share them, and the
 * three setters must run before paint. Paint swaps the caller's open batch for an immediate one,
 * draws a blank image of the constructor's size through the shader, then reopens the batch in
 * deferred mode.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using javax.microedition.lcdui;

namespace Sasquatch.fx
{
    public class Mandelbrot
    {

        static Effect Mandelbrotfx;
        static SpriteBatch spriteBatch;
        static Texture gradient;
        private int width;
        private int height;
        private float xStart = 0.5f;

        private double WarmUp = 64; // per size
        private float aspectRatio = 0.5625f;
        private Vector2 Pan;
  
        private float Zoom;
        public static void setFX(Effect f)
        {
            Mandelbrotfx = f;
        }
        public static void setSpriteBatch(SpriteBatch sb)
        {
            spriteBatch = sb;
        }
        public static void setGradient(Texture t)
        {
            gradient = t;
        }

        private Image dummyTexture;
        private Vector2 julia;
        private int iterations;
        public Mandelbrot(int w, int h, Vector2 pan, float zoom)
        {
            width = w;
            height = h;
            Pan = pan;
            Zoom = zoom;

            dummyTexture = Image.createImage(w, h); 
            julia = new Vector2(0.45f);
        }

        public void paint()
        {
            Mandelbrotfx.CurrentTechnique = Mandelbrotfx.Techniques["TLyapunov"];
            // The caller must already have a batch open; Immediate mode keeps the pass applied
            // below active for the single Draw that follows it.
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.Opaque);
            Mandelbrotfx.Parameters["Tex"].SetValue(gradient);
            Mandelbrotfx.Parameters["Iterations"].SetValue(32);
            Mandelbrotfx.Parameters["Pan"].SetValue(Pan);
            Mandelbrotfx.Parameters["Zoom"].SetValue(Zoom);
            Mandelbrotfx.Parameters["Aspect"].SetValue(aspectRatio);
            Mandelbrotfx.Parameters["xStart"].SetValue(xStart);
            Mandelbrotfx.Parameters["WarmUp"].SetValue((int)WarmUp);
            Mandelbrotfx.CurrentTechnique.Passes[0].Apply();
            spriteBatch.Draw(dummyTexture, Vector2.Zero, Color.Black);
            // The view advances on every paint: at one call per frame, Zoom grows by 0.3 over 60
            // frames.
            Zoom += 0.005f;
            Pan += new Vector2(0.0005f,0);
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
        }
    }
}
