/*
 * Implements a MIDP-style Graphics on top of XNA's GraphicsDeviceManager, turning anchored,
 * translated and clipped draw calls into SpriteBatch draws. Drawing methods assume the shared
 * sprite batch is already begun; setBlendMode, paintOnBuffer and releaseBuffer end it and restart
 * it, leaving it begun for the next call. Off-screen layers work as a stack: paintOnBuffer copies
 * the current render target aside and moves to the next one. releaseBuffer composites that layer
 * back onto its parent, with an optional effect buffer, zoom, shadow and area zoom. The clip
 * rectangle is static, so every instance shares it.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Sasquatch.fx;
using javax.microedition.lcdui.game;
using Sasquatch.helpers;

namespace javax.microedition.lcdui
{
    public class Graphics : GraphicsDeviceManager
    {
        /// <summary>
        /// Anchor bits can be OR'd together. Only HCENTER, RIGHT, VCENTER and BOTTOM move the
        /// image, since drawImage otherwise treats the position as the top-left corner.
        /// </summary>
        public const int TOP = 1 << 4;
        public const int LEFT = 1 << 2;
        public const int RIGHT = 1 << 3;
        public const int BOTTOM = 1 << 5;
		public const int HCENTER = 1 << 0;
        public const int VCENTER = 1 << 1;
        public const int BASELINE = 1 << 6;

        /// <summary>
        /// Values for setBlendMode, which maps them to the Opaque, Additive and NonPremultiplied
        /// blend states.
        /// </summary>
        public const int BLEND_NONE = 0;
        public const int BLEND_ADDITIVE = 1;
        public const int BLEND_ALPHABLEND = 2;
	
        /// <summary>
        /// RGB in the low 24 bits; the alpha is kept separately in ALPHA.
        /// </summary>
        int COLOR = 0 ;
        byte ALPHA = 255;
		
        public int player;
        private int translateX = 0;
        private int translateY = 0;
        private int BLENDMODE = Graphics.BLEND_ALPHABLEND;
        private int NEWBLENDMODE = Graphics.BLEND_ALPHABLEND;

        /// <summary>
        /// Multiplier from 0 to 1 applied to image, shadow and text alpha.
        /// </summary>
        private float GlobalALPHA = 1;

        private SpriteBatch spriteBatch;
        static private BloomComponent fx;
        static private Effect gaussianBlurEffect;

        private bool SHADOW = false, BLUR = false;
        private int BLUR_PASS = 0;
        private int BLUR_PASSES = 0;

        /// <summary>
        /// Added to each drawImage zoom as globalZoom - 1, so a value of 1 leaves the zoom
        /// unchanged.
        /// </summary>
        private float globalZoom = 1;
        Rectangle sourceAreaZ, destAreaZ;
        bool enableAreaZoom = false;

        /// <summary>
        /// Set when setAreaZoom gets a non-zero dimmer; releaseBuffer then also draws the whole
        /// layer tinted with DIMMER grey.
        /// </summary>
        bool superimpose = false;
        byte DIMMER = 0;

        /// <summary>
        /// Stored without translation; drawImage adds the current translation when it builds its
        /// mask.
        /// </summary>
        static private int clipX, clipY, clipW, clipH;

        /* Buffers */
        RenderTarget2D[] backBuffer;
        RenderTarget2D fxBuffer;
        RenderTarget2D renderTarget;
        /// <summary>
        /// One texture per stack depth used when compositing: the saved copy of a parent, or the
        /// layer (or fxBuffer) being released. savedBuffer holds lazily created copies with the
        /// parent's size and format.
        /// </summary>
        Texture2D[] backBufferTexture = new Texture2D[3];
        RenderTarget2D[] savedBuffer = new RenderTarget2D[3];
        /// <summary>
        /// Current depth in the layer stack, 0 for the base back buffer.
        /// </summary>
        int buffer2use;


        #region "Constructor"

        /// <summary>
        /// Sizes the back buffer from GameConstants and resets the clip to the whole logical
        /// screen. Image receives this manager and the canvas's content manager through its static
        /// setters.
        /// </summary>
        public Graphics(javax.microedition.lcdui.game.GameCanvas cl)
            : base(cl)
        {
           this.PreferredBackBufferHeight = (GameConstants.BackBufferH);
			this.PreferredBackBufferWidth = (GameConstants.BackBufferW);

            SCREENSIZEW = GameConstants.ScreenW;
			SCREENSIZEH = GameConstants.ScreenH;			
			
			this.IsFullScreen = GameConstants.IsFullScreen;

            Image.setContentManager(cl.Content);
            Image.setGraphicsDeviceManager(this);
            this.spriteBatch = cl.spriteBatch;

            clipX = 0;
            clipY = 0;
            clipW = GameConstants.ScreenW;
            clipH = GameConstants.ScreenH;

            globalZoom = 1;
            GlobalALPHA = 1;

        }

        #endregion

        #region "FX helpers"

        public static void setFX(BloomComponent c) { fx = c; }
        public static void setBlurFX(Effect c) { gaussianBlurEffect = c; }

        #endregion

        #region "Basic Drawing routines"

        /* Blend Mode Routines */
        public void setBlendMode(int B)
        {
            // Modes outside the three constants are stored but leave the batch unchanged. The
            // batch must already be begun, because each case ends it before restarting it.
            BLENDMODE = B;

            switch (BLENDMODE)
            {
                case BLEND_NONE:
                    spriteBatch.End();
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);

                    break;
                case BLEND_ALPHABLEND:
                    spriteBatch.End();
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

                    break;
                case BLEND_ADDITIVE:
                    spriteBatch.End();
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                    break;
            }
        }

        public void setColor(int c)
        {
            COLOR = c;
            ALPHA = 255;
        }

        public void setColor(uint c)
        {
            // A zero alpha byte is treated as 255, so a plain 0xRRGGBB value draws opaque.
            COLOR = (int)c & 0xFFFFFF;
            ALPHA = (byte)((c & 0xFF000000) / (0xFFFFFF));

            if (ALPHA == 0) ALPHA = 255;
        }

        public int getColor()
        {
            return COLOR;
        }


        public void setSpriteBatch(SpriteBatch sB)
        {
            spriteBatch = sB;
        }

        public void setFrameBuffers(RenderTarget2D[] bb, RenderTarget2D fxb, RenderTarget2D rt)
        {
            renderTarget = rt;
            backBuffer = bb;
            fxBuffer = fxb;
        }

        /// <summary>
        /// Calls accumulate: translate(10, 0) twice shifts later draws 20 pixels to the right.
        /// </summary>
        public void translate(int x, int y)
        {
            translateX += x;
            translateY += y;
        }

        public int getTranslateX() { return translateX; }

        public int getTranslateY() { return translateY; }

        public void drawImage(Image img, int x, int y, int anchor, int transformation)
        {
            drawImage(img, x, y, anchor, transformation, 0, new Vector2(0, 0), 1f, 0xFF);
        }

        public void setShadow(bool val) { SHADOW = val; }

        public void setBlur(bool val, int passes, int pass)
        {
            BLUR = val;
            BLUR_PASS = pass;
            BLUR_PASSES = passes;
        }

        public void setZoom(float z) { globalZoom = z; }

        public void setAreaZoom(int sx, int sy, int sw, int sh, int dx, int dy, int dw, int dh, byte dimmer)
        {
            enableAreaZoom = true;
            if (dimmer > 0) superimpose = true;
            if (dimmer == 0) superimpose = false;

            DIMMER = dimmer;

            sourceAreaZ = new Rectangle(sx, sy, sw, sh);
            destAreaZ = new Rectangle(dx, dy, dw, dh);
        }

        public void setAlpha(float a)
        {
            if (a > 1) a = 1;
            if (a < 0) a = 0;
            GlobalALPHA = a;
        }

        public void drawImage(Image img, int x, int y, int anchor, int transformation, int rot, Vector2 refP, float ZoomFactor, byte alpha)
        {
            // Example: a 32 by 16 image anchored HCENTER | VCENTER at (100, 50) gets its top-left
            // at (84, 42) before translation is added.
            if ((anchor & HCENTER) != 0) x -= img.getWidth() / 2;
            else if ((anchor & RIGHT) != 0) x -= img.getWidth();
            if ((anchor & VCENTER) != 0) y -= img.getHeight() / 2;
            else if ((anchor & BOTTOM) != 0) y -= img.getHeight();

            x += translateX;
            y += translateY;

            // With ZoomFactor 1 and globalZoom 2, the sprite is drawn at scale 2.
            ZoomFactor += globalZoom - 1;

            float Rotation = MathHelper.ToRadians(rot);
            SpriteEffects FlipXY = SpriteEffects.None;

            // Alpha is scaled by the global alpha and truncated, e.g. 255 × 0.5 gives 127.
            Color TempColor = new Color((byte)0xff, (byte)0xff, (byte)0xff, (byte)(alpha * GlobalALPHA));
            Color ShadowColor = new Color((byte)0x40, (byte)0x40, (byte)0x40, (byte)(120 * GlobalALPHA));

            // Flip cases mirror refP on each flipped axis. TRANS_ROT270 instead adds 270 degrees
            // of rotation and keeps refP, and any other value draws the texture unflipped.
            switch (transformation)
            {
                case Sprite.TRANS_ROT180:
                    refP.X = img.getWidth() - refP.X;
                    refP.Y = img.getHeight() - refP.Y;

                    FlipXY = SpriteEffects.FlipVertically | SpriteEffects.FlipHorizontally;
                    break;

                case Sprite.TRANS_ROT270:
                    FlipXY = SpriteEffects.None;
                    Rotation += MathHelper.ToRadians(270);
                    break;

                case Sprite.TRANS_MIRROR:
                    refP.X = img.getWidth() - refP.X;
                    FlipXY = SpriteEffects.FlipHorizontally;
                    break;


                case Sprite.TRANS_MIRROR_ROT180:
                    refP.Y = img.getHeight() - refP.Y;
                    FlipXY = SpriteEffects.FlipVertically;
                    break;
            }

            /* New Clipping code */

            Rectangle ClipMask = new Rectangle(clipX + translateX, clipY + translateY, clipW, clipH);
            Rectangle SourceMask = new Rectangle(0, 0, img.getWidth(), img.getHeight());

            // When rotating, a clip that starts at 0 is widened 255 pixels toward the negative
            // side, so the unrotated source rectangle is not trimmed at that edge.
            if (rot != 0)
            {
                if (ClipMask.X == 0)
                {
                    ClipMask.X = -255;
                    ClipMask.Width += 255;
                }
                if (ClipMask.Y == 0)
                {
                    ClipMask.Y = -255;
                    ClipMask.Height += 255;
                }

            }

            // Moves the source rectangle to where its top-left lands on screen, which is the
            // position minus the reference point. After intersecting, the reverse offset turns the
            // kept part back into texture coordinates. Example: a 64-wide image at x = -10 with
            // refP 0 and clip x 0 keeps texture x 10 to 64, and the draw position moves right by
            // 10 to 0.
            SourceMask.Offset(x - (int)refP.X, y - (int)refP.Y);

            if (SourceMask.Width < 0) SourceMask.Width = 0;
            if (SourceMask.Height < 0) SourceMask.Height = 0;

            Rectangle toDraw;
            Rectangle.Intersect(ref SourceMask, ref ClipMask, out toDraw);
            toDraw.Offset(-x + (int)refP.X, -y + (int)refP.Y);


            Vector2 DestPosition = new Vector2(x, y);
            Vector2 ShadowPosition = new Vector2(x + 4, y + 4);
            Vector2 imgRefP = new Vector2();
            imgRefP.X = refP.X;
            imgRefP.Y = refP.Y;

            DestPosition.X += toDraw.X;
            DestPosition.Y += toDraw.Y;
            ShadowPosition.X += toDraw.X;
            ShadowPosition.Y += toDraw.Y;

            // The shadow is drawn first, 4 pixels right and down, so the image covers it.
            if (SHADOW) spriteBatch.Draw(img, ShadowPosition, toDraw, ShadowColor, Rotation, refP, ZoomFactor, FlipXY, 0f);

            spriteBatch.Draw(img, DestPosition, toDraw, TempColor, Rotation, imgRefP, ZoomFactor, FlipXY, 0f);
        }


        public void drawImage(Image img, int x, int y, int anchor)
        {
            drawImage(img, x, y, anchor, 255);
        }

        /// <summary>
        /// Clamps the clip so it cannot start left of or above the screen once translation is
        /// added, and keeps width and height at least 1.
        /// </summary>
        public void setClip(int x, int y, int width,int height)
        {
            if (x + translateX < 0)
            {
                x = -translateX;
            }


            if (y + translateY < 0)
            {
                y = -translateY;
            }

            if (width < 1) width = 1;
            if (height < 1) height = 1;

            clipX = x;
            clipY = y;
            clipW = width;
            clipH = height;
            this.ApplyChanges();
        }

        public int getClipX() { return clipX; }
        public int getClipY() { return clipY; }
        public int getClipWidth() { return clipW; }
        public int getClipHeight() { return clipH; }

        public void clipRect(int x, int y, int width, int height)
        {
            Rectangle xnaRect = new Rectangle(x, y, width, height);
            Rectangle currentClip = new Rectangle(clipX, clipY, clipW, clipH);

            // The new clip is Utils.Intersection of the requested and current rectangles, passed
            // through setClip's clamping.
            Rectangle newClip = Utils.Intersection(xnaRect, currentClip);

            setClip(newClip.X, newClip.Y, newClip.Width, newClip.Height);
        }

        /*
         * No XNA fillRectangle, so I created it
         */

        public void fillRect(int x, int y, int w, int h)
        {
            // WARNING: Beware, THIS is using IMG.createImage

            x += translateX;
            y += translateY;

            // Stretches a 2 by 2 image built from COLOR and ALPHA over the rectangle; a new image
            // is made on every call.
            Rectangle DestRec = new Rectangle(x, y, w, h);

            spriteBatch.Draw(Image.createImage(2, 2, COLOR, ALPHA), DestRec, Color.White);
        }


        public void fillRoundRect(int x, int y, int w, int h, int r1, int r2)
        {
            fillRect(x, y, w, h);
        }

        public void drawLine(int x, int y, int x1, int y1)
        {
        }

        public void drawRect(int x, int y, int w, int h)
        {
            x += translateX;
            y += translateY;

            // Non-positive sizes return before any pixel array is allocated.
            if (w <= 0) return;
            if (h <= 0) return;

            Color[] corColors = new Color[w * h];

            Image corImage = Image.createImage(w, h, COLOR, 0);

            // WARNING: Beware, THIS is using Image bytes!

            byte Ra = ALPHA;
            byte Rr = (byte)((COLOR & 0xFF0000) / 0xFFFF);
            byte Rg = (byte)((COLOR & 0xFF00) >> 8);
            byte Rb = (byte)(COLOR & 0xFF);

            // Only the border is filled; other pixels keep the default Color with all channels
            // zero. This loop writes the top row forward and the bottom row backward. The next
            // loop writes the left and right columns for rows 0 to h - 2, since the bottom row
            // already has its ends. Example for w = 4, h = 3: indices 0 to 3 and 11 down to 8,
            // then 0, 3, 4, 7.
            for (int i = 0; i < w; i++)
            {
                corColors.SetValue(new Color(Rr, Rg, Rb, Ra), i);
                corColors.SetValue(new Color(Rr, Rg, Rb, Ra), (w * h) - i - 1);
            }

            for (int i = 0; i < h - 1; i++)
            {
                corColors.SetValue(new Color(Rr, Rg, Rb, Ra), i * w);
                corColors.SetValue(new Color(Rr, Rg, Rb, Ra), (i * w) + w - 1);
            }

            corImage.SetData<Color>(corColors);

            Vector2 DestPosition = Vector2.Zero;
            DestPosition.X = x;
            DestPosition.Y = y;

            spriteBatch.Draw(corImage, DestPosition, Color.White);
        }

        public void drawRoundRect(int x, int y, int w, int h, int r1, int r2)
        {
            drawRect(x, y, w, h);
        }

        public void drawString(string s, SpriteFont f, int x, int y)
        {
            drawString(s, f, x, y, Vector2.One);
        }

        public void drawString(string s, SpriteFont f, int x, int y, Vector2 z)
        {
            x += translateX;
            y += translateY;

            Vector2 v = Vector2.Zero;
            Color ShadowColor = new Color((byte)0x20, (byte)0x20, (byte)0x20, (byte)(160 * GlobalALPHA));

            byte cA = (byte)(ALPHA * GlobalALPHA);
            byte cR = (byte)((COLOR & 0xFF0000) >> 0x10);
            byte cG = (byte)((COLOR & 0xFF00) >> 0x8);
            byte cB = (byte)(COLOR & 0xFF);

            Vector2 DestPosition = new Vector2(x, y);
            // Shifts the text by half its size change so a scaled string keeps the centre of its
            // unscaled box. A 100 by 20 string at z = (2, 2) moves by (-50, -10).
            DestPosition += (Vector2.One - z) * f.MeasureString(s) / 2f;

            // The text shadow is offset 5 pixels and is darker than the image shadow.
            if (SHADOW) spriteBatch.DrawString(f, s, DestPosition + new Vector2(5, 5), ShadowColor, 0f, v, z, SpriteEffects.None, 1f);
            spriteBatch.DrawString(f, s, DestPosition, new Color(cR, cG, cB, cA), 0f, v, z, SpriteEffects.None, 1f);

        }

        #endregion

        /// <summary>
        /// Set from GameConstants at type initialization and again by every constructor.
        /// </summary>
        public static int SCREENSIZEW = GameConstants.ScreenW;
        public static int SCREENSIZEH = GameConstants.ScreenH;
        #region "Flexible Framerate"


        #region "Eeek"
        public SpriteBatch getSpriteBatch()
        {
            return spriteBatch;
        }


        /// <summary>
        /// Ends the open batch and copies the current target into savedBuffer at this depth. It
        /// then moves one level deeper, clears that target to transparent and begins a
        /// non-premultiplied batch for the layer's drawing. Every call needs a matching
        /// releaseBuffer.
        /// </summary>
        public void paintOnBuffer()
        {

            spriteBatch.End();

            Debug.WriteLine("paint on: " + (buffer2use + 1));

            // a copy of the parent's drawing: releaseBuffer clears the parent and draws this back on it
            RenderTarget2D parent = backBuffer[buffer2use];
            // Created on first use with the parent's size and format, then reused.
            if (savedBuffer[buffer2use] == null) savedBuffer[buffer2use] = new RenderTarget2D(GraphicsDevice, parent.Width, parent.Height, false, parent.Format, DepthFormat.None);
            GraphicsDevice.SetRenderTarget(savedBuffer[buffer2use]);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
            spriteBatch.Draw(parent, Vector2.Zero, Color.White);
            spriteBatch.End();

            GraphicsDevice.SetRenderTarget(backBuffer[++buffer2use]);
            // Records the copy so releaseBuffer can redraw the parent after clearing it.
            backBufferTexture[buffer2use - 1] = savedBuffer[buffer2use - 1];

            GraphicsDevice.Clear(Color.Transparent);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

        }

        #endregion

        public void releaseBuffer(float ZoomFactor)
        {

            // At depth 0 there is no layer to release, and the open batch is left as it is.
            if (buffer2use <= 0) return;

            spriteBatch.End();

            Debug.WriteLine("release on: " + (buffer2use + 1));

            // With an enabled effect component, the layer is copied into fxBuffer, and fxBuffer
            // rather than the layer is what gets composited below.
            if (fx != null)
                if (fx.Enabled)
                {
                    GraphicsDevice.SetRenderTarget(fxBuffer);
                    GraphicsDevice.Clear(Color.Transparent);
                    spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                    spriteBatch.Draw(backBuffer[buffer2use], Vector2.Zero, Color.White);
                    spriteBatch.End();
                }

            GraphicsDevice.SetRenderTarget(backBuffer[--buffer2use]);

            if (fx != null && fx.Enabled)
            {
                backBufferTexture[buffer2use + 1] = fxBuffer;
            }
            else
            {
                backBufferTexture[buffer2use + 1] = backBuffer[buffer2use + 1];
            }
            // The parent is cleared and rebuilt from its saved copy at scale 1, then the layer is
            // drawn over it.
            GraphicsDevice.Clear(Color.Transparent);

            int x = 0; int y = 0;
            int rotation = 0;
            Vector2 toDraw = new Vector2(x, y);
            Vector2 imgRefP = new Vector2(0, 0);
            Rectangle SourceMask = new Rectangle(0, 0, backBufferTexture[buffer2use].Width, backBufferTexture[buffer2use].Height);
            float Rotation = MathHelper.ToRadians(rotation);
            SpriteEffects FlipXY = SpriteEffects.None;

            Color TempColor = new Color(0xff, 0xff, 0xff, 0xff);
            Color ShadowColor = new Color(25, 25, 25, 180);


            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            spriteBatch.Draw(backBufferTexture[buffer2use], new Vector2(x, y), null, TempColor, Rotation, imgRefP, 1f, FlipXY, 0f);

            // The layer's shadow is drawn 10 pixels right and down, before the layer itself.
            Vector2 DestPosition = new Vector2(x + 10, y + 10);

            if (SHADOW)
            {
                Vector2 TempRefP = new Vector2();
                TempRefP.X = imgRefP.X - SourceMask.X + (SourceMask.Width * (ZoomFactor - 1) / 2);
                TempRefP.Y = imgRefP.Y - SourceMask.Y + (SourceMask.Height * (ZoomFactor - 1) / 2);

                spriteBatch.Draw(backBufferTexture[buffer2use + 1], DestPosition, SourceMask, ShadowColor, Rotation, TempRefP, ZoomFactor, FlipXY, 0f);
            }

            // With SourceMask at 0,0, the origin is Width × (ZoomFactor - 1) / 2. At 1 the layer
            // copies 1:1. At 1.5 on a 480-wide buffer the origin is 120, so the layer, scaled to
            // 720 wide, starts at x = -180.
            Vector2 TempRefP2 = new Vector2();
            TempRefP2.X = imgRefP.X - SourceMask.X + (SourceMask.Width * (ZoomFactor - 1) / 2);
            TempRefP2.Y = imgRefP.Y - SourceMask.Y + (SourceMask.Height * (ZoomFactor - 1) / 2);

            // With area zoom on, the full layer is drawn only when superimposing, tinted by
            // DIMMER; with a dimmer of 0, only the zoomed area appears.
            if (!enableAreaZoom)
            {
                spriteBatch.Draw(backBufferTexture[buffer2use + 1], toDraw, SourceMask, TempColor, Rotation, TempRefP2, ZoomFactor, FlipXY, 0f);
            }
            else
                if (superimpose)
                    spriteBatch.Draw(backBufferTexture[buffer2use + 1], toDraw, SourceMask, new Color(DIMMER, DIMMER, DIMMER, (byte)255), Rotation, TempRefP2, ZoomFactor, FlipXY, 0f);


            if (enableAreaZoom)
            {
                int TempCOLOR = COLOR;
                byte TempALPHA = ALPHA;

                // Temporarily switches to near-white at alpha 192 with additive blending, to light
                // a frame 10 pixels wider on every side than the destination area. The translation
                // is subtracted because fillRect adds it back.
                COLOR = 0xfefefe;
                ALPHA = 192;

                spriteBatch.End();
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

                fillRect(destAreaZ.X - 10 - translateX, destAreaZ.Y - 10 - translateY, destAreaZ.Width + 20, destAreaZ.Height + 20);

                COLOR = TempCOLOR;
                ALPHA = TempALPHA;

                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque);
                // Copies sourceAreaZ of the layer, stretched to destAreaZ, opaquely over
                // everything drawn so far.
                spriteBatch.Draw(backBufferTexture[buffer2use + 1], destAreaZ, sourceAreaZ, TempColor);

                // Area zoom lasts for one release, so setAreaZoom must be called again for the
                // next. The batch is left begun in opaque mode for the caller.
                enableAreaZoom = false;
            }
        }

        #endregion
    }
}
