/*
 * Makes MIDP-style images out of XNA textures. The static setters hand over the content manager,
 * the graphics device manager and a preloaded texture list, and they must be called before
 * createImage. A named image comes from the preloaded list or, failing that, from the content
 * pipeline, and its pixels are copied into a new Image. Blank images are made on the device.
 * Single-colour images are filled pixel by pixel and cached by size and colour.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace javax.microedition.lcdui
{
    public class Image : Texture2D
    {
        private static ContentManager content;
        private static GraphicsDeviceManager graphicsDeviceManager;
        private static ArrayList contents = new ArrayList();
        /// <summary>
        /// Cache of colour-filled images, keyed by width, height, rgb and alpha.
        /// </summary>
        private static Dictionary<(int, int, int, int), Image> filled = new Dictionary<(int, int, int, int), Image>();

        public Image(GraphicsDevice graphicsDevice, int width, int height, bool mipMap, SurfaceFormat format)
            : base(graphicsDevice, width, height, mipMap, format)
        {
        }

        public static void setContentManager(ContentManager cm) { content = cm; }

        public static void setGraphicsDeviceManager(GraphicsDeviceManager gdm) { graphicsDeviceManager = gdm; }

        // entries are object[] { name, Texture2D }
        public static void setContents(ArrayList textures) { contents = textures; }

        /* Loads a texture of the content, or answers null when there is no such asset */
        public static Image createImage(string name)
        {
            Texture2D source = null;
            // The loop does not stop on a match, so when several entries share a name, the last
            // one wins.
            foreach (object[] entry in contents)
            {
                if ((string)entry[0] == name) source = (Texture2D)entry[1];
            }

            if (source == null)
            {
                try
                {
                    // Only ContentLoadException is turned into null; any other load error
                    // propagates.
                    source = content.Load<Texture2D>(name);
                }
                catch (ContentLoadException)
                {
                    return null;
                }
            }

            // The source is a plain Texture2D, so its pixels are copied into a new Image, which is
            // a separate texture from the loaded or listed one.
            Image img = new Image(source.GraphicsDevice, source.Width, source.Height, false, source.Format);
            Color[] pixels = new Color[source.Width * source.Height];
            source.GetData(pixels);
            img.SetData(pixels);
            return img;
        }

        public static Image createImage(int w, int h)
        {
            return new Image(graphicsDeviceManager.GraphicsDevice, w, h, false, SurfaceFormat.Color);
        }

        /* An image filled with one colour; one image is kept for each size and colour */
        public static Image createImage(int w, int h, int rgb, int alpha)
        {
            var key = (w, h, rgb, alpha);
            Image img;
            // A cached image that has been disposed is built again and replaces its entry.
            if (filled.TryGetValue(key, out img) && !img.IsDisposed) return img;

            img = createImage(w, h);
            Color[] pixels = new Color[w * h];
            // rgb is 0xRRGGBB; for example 0xFF0000 gives red 255, green 0 and blue 0. Alpha 0
            // makes a clear image and 255 an opaque one.
            Color c = new Color((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF, alpha);
            for (int i = 0; i < pixels.Length; i++) pixels[i] = c;
            img.SetData(pixels);
            filled[key] = img;
            return img;
        }

        public int getWidth() { return Width; }

        public int getHeight() { return Height; }
    }
}
