/*
 * A Layer that runs a particle effect whose particles are frames cut from a sprite-sheet image; it
 * also provides sprite-style frame sequencing and collision tests. The constructor slices the
 * image through setImage and picks tuning values by type. Nothing is drawn until initSystem fills
 * the particle list. Each paint then draws every particle, moves it and rebuilds the list from the
 * survivors. Each particle is a double[7]: [0],[1] position, [2],[3] velocity, [4] lifetime in ms
 * or draw scale, [5] frame index into pics, [6] time stamp (0 until first drawn).
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using javax.microedition.lcdui.game;
using javax.microedition.lcdui;
using Sasquatch.helpers;

namespace Sasquatch.fx
{
    public class Particles : javax.microedition.lcdui.game.Layer
    {
        //flip constants
        /** 
         * No transformation is applied to the image.
         **/
        public const int TRANS_NONE = 0;

        /** 
         * Rotation by 90 degrees.
         **/
        public const int TRANS_ROT90 = 5;

        /** 
         * Rotation by 180 degrees.
         **/
        public const int TRANS_ROT180 = 3;

        /** 
         * Rotation by 270 degrees.
         **/
        public const int TRANS_ROT270 = 6;

        /** 
         * The source image is reflected about its vertical center.
         **/
        public const int TRANS_MIRROR = 2;

        /** 
         * Reflection about the vertical center and rotation by 90 degrees.
         **/
        public const int TRANS_MIRROR_ROT90 = 7;

        /** 
         * Reflection about the vertical center and rotation by 180 degrees.
         **/
        public const int TRANS_MIRROR_ROT180 = 1;

        /** 
         * Reflection about the vertical center and rotation by 270 degrees.
         **/
        public const int TRANS_MIRROR_ROT270 = 4;

        private Boolean TRAIL;
        private Int32 TRAIL_MS;
        public const byte PARTICLE_TYPE_SPARKSRAINING = 0;
        public const byte PARTICLE_TYPE_SPARKSEXPLODE = 1;
        public const byte PARTICLE_TYPE_CHAOS1 = 2;
        public const byte PARTICLE_TYPE_SMOKE = 3;
        /// <summary>
        /// Rain is built with its own lifetime and speed, but the constructor then switches its
        /// TYPE to smoke, so it creates and moves particles exactly like smoke.
        /// </summary>
        public const byte PARTICLE_TYPE_RAIN = 4;

        /// <summary>
        /// Reference pixel offset relative to the layer position; getRefPixelX and getRefPixelY add
        /// it to getX and getY.
        /// </summary>
        public int refX;
        public int refY;
        public Vector2 ReferencePixel;
        public int[] rawFrameSequence;
        public int[] customFrameSequence;
        /// <summary>
        /// Index into the active frame sequence, not a frame number; the frame shown is
        /// getFrameSequence()[currentFrameIndex].
        /// </summary>
        public int currentFrameIndex = 0;
        public int transform = TRANS_NONE;
        public int rawHeight;
        public int rawWidth;
        /// <summary>
        /// The collision rectangle is stored as an offset and size relative to the layer position.
        /// </summary>
        public int collisionX;
        public int collisionY;
        public int collisionWidth;
        public int collisionHeight;
        private Image pic;
        public string sRes;
        /// <summary>
        /// One image per frame cut from the sheet, indexed by particle slot [5]; pics_pixels keeps
        /// the same frames as Color arrays for pixel-level collision.
        /// </summary>
        private Image[] pics;


        /// <summary>
        /// Lets paint stamp startTime only on the first draw after each initSystem.
        /// </summary>
        private bool firsttimerun = true;
        /// <summary>
        /// Frame count of the sliced sheet; getRawFrameCount returns it.
        /// </summary>
        public int oldSize;
        public int frames;
        Color[][] pics_pixels;
        /// <summary>
        /// setImage runs first so that pics exists before any particle refers to a frame. A type
        /// outside the listed cases leaves all tuning fields at zero.
        /// </summary>
        public Particles(Image image, int w, int h, Byte type)
        {
            this.setImage(image, w, h);
            parts = new ArrayList();
            R = new Random();
            firsttimerun = true;
            exausted = false;
            TYPE = type;
            switch (type)
            {
                case PARTICLE_TYPE_SPARKSRAINING:
                    maxpart = 64;
                    maxttl = 1100;
                    maxinitialspeed = 10;
                    // decadence is the fraction of velocity removed on each paint, and gravity is
                    // added to the vertical velocity on each paint.
                    decadence = 0.1f;
                    gravity = 0.2f;
                    break;
                case PARTICLE_TYPE_SPARKSEXPLODE:
                    maxpart = 64;
                    maxttl = 1600;
                    maxinitialspeed = 6;
                    decadence = 0.05f;
                    gravity = 0.00f;
                    break;
                case PARTICLE_TYPE_CHAOS1:
                    maxpart = 64;
                    // Chaos particles never expire, so maxttl is not used; slot [4] holds a draw
                    // scale instead.
                    maxttl = 0;
                    maxinitialspeed = 0.1f;
                    maxspeed = 0.5f;
                    decadence = 0.00f;
                    gravity = 0.00f;
                    break;
                case PARTICLE_TYPE_SMOKE:
                    maxpart = 64;
                    maxttl = 12000;
                    maxinitialspeed = 1.00f;
                    decadence = 0.00f;
                    gravity = 0.00f;
                    break;
                case PARTICLE_TYPE_RAIN:
                    maxpart = 64;
                    maxttl = 20000;
                    maxinitialspeed = 5.00f;
                    decadence = 0.00f;
                    gravity = 0.00f;
                    TYPE = PARTICLE_TYPE_SMOKE;
                    break;
                default: break;
            }
        }


        #region LOGIC

        /// <summary>
        /// Number of particles created by each initSystem call.
        /// </summary>
        int maxpart;

        long maxttl;
        double maxinitialspeed;
        double maxspeed;
        float decadence;
        bool inited = false;
        bool exausted = false;
        float gravity;
        /// <summary>
        /// Holds the live double[7] particle records; paint rebuilds it on every call.
        /// </summary>
        System.Collections.ArrayList parts;
        private Random R;
        private int color;

        public bool doAction;
        private Byte TYPE;
        private long startTime;
        private int rotation;
        private float ZoomFactor;

        /// <summary>
        /// Sparks spawn in a square reaching 5 pixels on each side of the layer position.
        /// </summary>
        const int startradius = 5;

        /// <summary>
        /// Initialize the system
        /// </summary>
        public void initSystem(int color)
        {
            exausted = false;
            inited = true;
            firsttimerun = true;
            parts.Clear();
            createParticles(color);

        }

        private void createParticles(int color)
        {
            // The exploding-sparks type creates no particles, so its first paint finds none and
            // sets exausted.
            switch (TYPE)
            {
                case PARTICLE_TYPE_SPARKSRAINING:
                    this.color = color;
                    for (int i = 0; i < maxpart; i++)
                    {
                        double[] particle = new double[7];
                        // x ranges over [getX()-5, getX()+5), and y likewise.
                        particle[0] = this.getX() - startradius + R.NextDouble() * startradius * 2;
                        particle[1] = this.getY() - startradius + R.NextDouble() * startradius * 2;
                        // 1 - 2 * NextDouble() lies in (-1, 1], so with maxinitialspeed 10 each
                        // velocity component is in (-10, 10].
                        particle[2] = (1 - 2 * R.NextDouble()) * maxinitialspeed;
                        particle[3] = (1 - 2 * R.NextDouble()) * maxinitialspeed;
                        // Lifetime in milliseconds, in [0, maxttl).
                        particle[4] = maxttl * R.NextDouble();
                        particle[5] = color;
                        particle[6] = (0);

                        parts.Add(particle);
                    }
                    break;
                case PARTICLE_TYPE_SPARKSEXPLODE:
                    break;
                case PARTICLE_TYPE_CHAOS1:
                    for (int i = 0; i < maxpart; i++)
                    {
                        double[] particle = new double[7];
                        // Spawns across a 1280×720 area shifted up and left by half the layer size
                        // (integer division). For example, with a width of 64, x falls in [-32,
                        // 1248).
                        particle[0] = -this.getWidth() / 2 + R.NextDouble() * 1280;
                        particle[1] = -this.getHeight() / 2 + R.NextDouble() * 720;
                        particle[2] = (1 - 2 * R.NextDouble()) * maxinitialspeed;
                        particle[3] = (1 - 2 * R.NextDouble()) * maxinitialspeed;
                        // Draw scale between 1 and 2, passed to SpriteBatch.Draw as the scale.
                        particle[4] = (1 + R.NextDouble());
                        particle[5] = (0);
                        particle[6] = (0);

                        parts.Add(particle);
                    }
                    break;
                case PARTICLE_TYPE_SMOKE:
                    for (int i = 0; i < maxpart; i++)
                    {
                        double[] particle = new double[7];
                        particle[0] = -this.getWidth() / 2 + R.NextDouble() * 1280;
                        // Smoke starts on the top row and moves downward only, at [0,
                        // maxinitialspeed) pixels per paint.
                        particle[1] = -this.getHeight() / 2;
                        particle[2] = 0;
                        particle[3] = R.NextDouble() * maxinitialspeed;
                        particle[4] = maxttl * R.NextDouble();
                        particle[5] = 0;
                        particle[6] = (0);

                        parts.Add(particle);
                    }
                    break;
            }

        }

        public void Rotate(int degree)
        {
            // The angle is kept in degrees and converted to radians at draw time; only chaos
            // particles are drawn rotated.
            this.rotation += degree;
        }
        public void setRotation(int degree)
        {
            this.rotation = degree;
        }

        public void Zoom(float zoom)
        {
            this.ZoomFactor += zoom;
        }
        public void setZoom(float zoom)
        {
            this.ZoomFactor = zoom;
        }

        /// <summary>
        /// Activating trails creates a fresh Vector and drops any previous one; deactivating sets
        /// it to null.
        /// </summary>
        public void setTrail(Boolean activate, int millisecs, Byte type)
        {
            TRAIL = activate;
            TRAIL_MS = millisecs;
            TRAILTYPE = type;
            if (activate)
                trails = new java.util.Vector();
            else
                trails = null;
        }
        private java.util.Vector trails;

        public const byte TRAIL_GHOST = 0, TRAIL_TRAIL = 1, TRAIL_PARTICLES = 2;
        private byte TRAILTYPE;
        private byte AlphaFactor;
        public void Alpha(byte alpha)
        {
            // This is a byte addition, so in the default unchecked context it wraps past 255; for
            // example, 200 + 100 gives 44.
            this.AlphaFactor += alpha;
        }
        public void setAlpha(byte alpha)
        {
            this.AlphaFactor = alpha;
        }
        #endregion


        public override void paint(Graphics g)
        {
            int cIndex = this.getFrameSequence()[this.currentFrameIndex];

            // Stops when the layer is hidden, the particles have run out, or initSystem has not
            // run yet.
            if (!isVisible() || exausted || !inited)
                return;

            #region make particle animations
            SpriteBatch SB = g.getSpriteBatch();
            if (firsttimerun)
            {
                firsttimerun = false;
                // Every spark and smoke particle from this round measures its lifetime from this
                // one time stamp.
                startTime = java.lang.system.currentTimeMillis();
            }

            // The list is cloned and cleared, and only particles that stay alive are added back,
            // so dropping a record removes that particle.
            ArrayList auxparts = (ArrayList)parts.Clone();
            parts.Clear();
            foreach (double[] p in auxparts)
            {
                switch (TYPE)
                {

                    case PARTICLE_TYPE_SPARKSRAINING:
                        // A particle is alive on its first draw ([6] is 0) or while now - ttl <=
                        // startTime, that is, until startTime + ttl. For example, with startTime
                        // 1000 and ttl 500, it is drawn until the clock passes 1500.
                        if (p[6] == 0 || java.lang.system.currentTimeMillis() - p[4] <= p[6])
                        {
                            // Particle positions are stored without the graphics translation,
                            // which is added only when drawing.
                            SB.Draw(pics[(int)p[5]], new Vector2((float)(p[0] + g.getTranslateX()), (float)(p[1] + g.getTranslateY())), null, Microsoft.Xna.Framework.Color.White);

                            p[0] += p[2];
                            p[1] += p[3];
                            // With decadence 0.1, vx goes 10, 9, 8.1 over successive paints; vy is
                            // damped the same way and also gains gravity 0.2 each time.
                            p[2] -= p[2] * decadence;
                            p[3] = p[3] - p[3] * decadence + gravity;
                            if (p[6] == 0)
                            { // Rem the last killing time
                                p[6] = startTime;
                            }
                            parts.Add(p);
                        }
                        else
                        {
                            // This flag is raised when any spark expires and is not cleared here.
                            doAction = true;
                        }

                        break;
                    case PARTICLE_TYPE_CHAOS1:
                        SB.Draw(pics[(int)p[5]],
                            new Vector2((float)(p[0] + g.getTranslateX()), (float)(p[1] + g.getTranslateY())),
                            null,
                            Microsoft.Xna.Framework.Color.White,
                            MathHelper.ToRadians(rotation),
                            Vector2.Zero,
                            (float)p[4],
                            Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 1);

                        p[0] += p[2];
                        p[1] += p[3];
                        // Each component gets a random push of up to ±maxinitialspeed (0.1) per
                        // paint and is then clamped to ±maxspeed (0.5).
                        p[2] -= (1 - 2 * R.NextDouble()) * maxinitialspeed;
                        p[3] -= (1 - 2 * R.NextDouble()) * maxinitialspeed;

                        if (p[2] > maxspeed)
                            p[2] = maxspeed;

                        if (p[2] < -maxspeed)
                            p[2] = -maxspeed;

                        if (p[3] > maxspeed)
                            p[3] = maxspeed;

                        if (p[3] < -maxspeed)
                            p[3] = -maxspeed;

                        // Once a particle leaves the area, both velocity components are reversed,
                        // whichever edge it crossed, so the following steps carry it back.
                        if (p[0] > 1280 || p[0] < -this.getWidth() || p[1] > 720 || p[1] < -this.getHeight())
                        {
                            p[2] = -p[2];
                            p[3] = -p[3];
                        }
                        parts.Add(p);

                        break;
                    case PARTICLE_TYPE_SMOKE:
                        // A smoke particle that expires is replaced at the top with [6] set to the
                        // current time, so the new one lives until its spawn time plus its ttl.
                        // Smoke therefore never runs out.
                        if (p[6] == 0 || java.lang.system.currentTimeMillis() - p[4] <= p[6])
                        {
                            SB.Draw(pics[(int)p[5]],
                                new Vector2((float)(p[0] + g.getTranslateX()), (float)(p[1] + g.getTranslateY())),
                                null,
                                Microsoft.Xna.Framework.Color.White);

                            p[0] += p[2];
                            p[1] += p[3];
                            if (p[6] == 0)
                            { // Rem the last killing time
                                p[6] = startTime;
                            }
                            parts.Add(p);
                        }
                        else
                        {
                            double[] particle = new double[7];
                            particle[0] = -this.getWidth() / 2 + R.NextDouble() * 1280;
                            particle[1] = -this.getHeight() / 2;
                            particle[2] = 0;
                            particle[3] = R.NextDouble() * maxinitialspeed;
                            particle[4] = maxttl * R.NextDouble();
                            particle[5] = 0;
                            particle[6] = (java.lang.system.currentTimeMillis());
                            parts.Add(particle);
                        }
                        break;
                }
            }

            if (parts.Count == 0)
            {
                // Once set, paint returns at once until initSystem runs again.
                exausted = true;
            }
            #endregion
        }

        public bool collidesWith(Sprite s, bool pixelLevel)
        {

            // Returns false when either object is hidden.
            if (!s.isVisible() || !this.isVisible())
            {
                return false;
            }

            if (pixelLevel)
            {
                // Each side passes its collision rectangle, which limits the area tested, and its
                // full frame rectangle at the layer position, which maps screen coordinates to
                // indices in its pixel array.
                return IntersectPixels(new Rectangle(this.getX() + collisionX, this.getY() + collisionY, collisionWidth, collisionHeight), new Rectangle(this.getX(), this.getY(), rawWidth, rawHeight),
                    pics_pixels[this.getFrameSequence()[currentFrameIndex]], new Rectangle(s.getX() + s.collisionX, s.getY() + s.collisionY, s.collisionWidth, s.collisionHeight), new Rectangle(s.getX(), s.getY(), s.rawWidth, s.rawHeight),
                    s.getPixelData());
            }
            else
            {
                // Tests only the two collision rectangles.
                return Sasquatch.helpers.Utils.intersecate(
                    s.getX() + s.collisionX, s.getY() + s.collisionY, s.collisionWidth, s.collisionHeight,
                    this.getX() + this.collisionX, this.getY() + this.collisionY, this.collisionWidth, this.collisionHeight);
            }
        }

        /// <summary>
        /// Checks every cell, column by column, and returns true at the first hit; cells holding 0
        /// count as empty, and only this layer's visibility is checked.
        /// </summary>
        public bool collidesWith(TiledLayer t, bool pixelLevel)
        {
            if (!this.isVisible())
            {
                return false;
            }

            if (pixelLevel)
            {
                for (int i = 0; i < t.getColumns(); i++)
                {
                    for (int j = 0; j < t.getRows(); j++)
                    {
                        // A tile's pixel array is exactly one cell in size, so the cell rectangle
                        // serves both as the clip and as the frame for indexing.
                        Rectangle cell = new Rectangle(t.getX() + i * t.getCellWidth(), t.getY() + j * t.getCellHeight(), t.getCellWidth(), t.getCellHeight());
                        bool intersects = false;
                        // The && short-circuits, so the pixel scan runs only for non-empty cells
                        // whose rectangle already overlaps the collision rectangle.
                        intersects = t.getCell(i, j) != 0 && Sasquatch.helpers.Utils.intersecate(
                            t.getX() + i * t.getCellWidth(),
                            t.getY() + j * t.getCellHeight(),
                            t.getCellWidth(), t.getCellHeight(),
                            this.getX() + this.collisionX, this.getY() + this.collisionY,
                            this.collisionWidth, this.collisionHeight) &&
                            IntersectPixels(cell, cell, t.getTilePixels(t.getCell(i, j)),
                            new Rectangle(this.getX() + collisionX, this.getY() + collisionY, collisionWidth, collisionHeight), new Rectangle(this.getX(), this.getY(), rawWidth, rawHeight), this.getPixelData());

                        if (intersects)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                for (int i = 0; i < t.getColumns(); i++)
                {
                    for (int j = 0; j < t.getRows(); j++)
                    {
                        Boolean intersects = t.getCell(i, j) != 0 && Sasquatch.helpers.Utils.intersecate(
                            t.getX() + i * t.getCellWidth(),
                            t.getY() + j * t.getCellHeight(),
                            t.getCellWidth(), t.getCellHeight(),
                            this.getX() + this.collisionX, this.getY() + this.collisionY,
                            this.collisionWidth, this.collisionHeight);
                        if (intersects)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        public Color[] getPixelData()
        {
            // Returns the pixels of the frame that the active sequence currently shows.
            return pics_pixels[this.getFrameSequence()[currentFrameIndex]];
        }

        /// <summary>
        /// Scans the overlap of the two clip rectangles and reports a hit at the first pixel that
        /// is non-transparent in both. An empty overlap leaves the loops unentered and returns
        /// false.
        /// </summary>
        static Boolean IntersectPixels(Rectangle rectangleA, Rectangle frameA, Color[] dataA,
                               Rectangle rectangleB, Rectangle frameB, Color[] dataB)
        {
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            // For each pixel within the intersecting rectangle
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    // Converts screen coordinates to an index in the frame's row-major array. For
                    // example, x=12, y=5 with a frame at (10,3) that is 16 wide gives 2 + 2*16 =
                    // 34.
                    Color colorA = dataA[(x - frameA.Left) +
                                         (y - frameA.Top) * frameA.Width];
                    Color colorB = dataB[(x - frameB.Left) +
                                         (y - frameB.Top) * frameB.Width];

                    if (colorA.A != 0 && colorB.A != 0)
                        return true;
                }
            }
            return false;
        }
        public void defineCollisionRectangle(int x, int y, int width, int height)
        {
            collisionX = x;
            collisionY = y;
            collisionWidth = width;
            collisionHeight = height;
        }
        public int getRefPixelX()
        {
            return this.getX() + refX;
        }
        public int getRefPixelY()
        {
            return this.getY() + refY;
        }
        public void defineReferencePixel(int x, int y)
        {
            refX = x;
            refY = y;
            ReferencePixel = new Vector2(x, y);
        }
        public void setTransform(int transf)
        {
            transform = transf;
        }

        public void setImage(javax.microedition.lcdui.Image image, int frameWidth, int frameHeight)
        {
            // Every image change resets the reference pixel, rotation, zoom to 1 and alpha to 255.
            this.ReferencePixel = new Vector2();
            this.rotation = 0;
            this.ZoomFactor = 1.0f;
            this.AlphaFactor = 255;
            this.pic = image;

            // Size, layer bounds and the full-frame collision rectangle are reset only when the
            // frame size changes, so a custom collision rectangle survives a new image of the same
            // frame size.
            if (this.rawWidth != frameWidth || this.rawHeight != frameHeight)
            {
                this.rawWidth = frameWidth;
                this.rawHeight = frameHeight;
                this.setWidth(frameWidth);
                this.setHeight(frameHeight);
                // default to full bounds:
                this.defineCollisionRectangle(0, 0, frameWidth, frameHeight);
            }


            if (image != null)
            {
                // The frame count is whole columns times whole rows, and leftover pixels are
                // ignored. For example, a 100×64 sheet with 32×32 frames gives 3 × 2 = 6 frames.
                this.oldSize = image.getWidth() / this.rawWidth * (image.getHeight() / this.rawHeight);
            }
            else
            { // big cheat here.. which will break if multiple updates.
                this.oldSize = this.frames;
            }
            pics = new Image[oldSize];
            pics_pixels = new Color[oldSize][];
            for (int k = 0; k < oldSize; k++)
            {
                int iW = pic.getWidth() / frameWidth;
                int iH = pic.getHeight() / frameHeight;

                // Frames are numbered row by row; with 3 columns, frame 4 is at column 1, row 1,
                // so its top-left is (32,32) for 32-pixel frames.
                int col = k % iW;
                int row = k / iW;

                int xx = frameWidth * col;
                int yy = frameHeight * row;

                pics_pixels[k] = new Color[frameWidth * frameHeight];
                Rectangle aux = new Rectangle(xx, yy, frameWidth, frameHeight);
                // Copies the frame's pixels out of the sheet; the same array then fills this
                // frame's own image.
                pic.GetData<Color>(0, aux, pics_pixels[k], 0, frameWidth * frameHeight);
                pics[k] = new javax.microedition.lcdui.Image(pic.GraphicsDevice, frameWidth, frameHeight,
                   pic.LevelCount > 1, pic.Format);
                pics[k].SetData<Color>(pics_pixels[k]);
            }
            // Sheets above 2,000,000 pixels, such as 2048×1024 (2,097,152), are disposed after
            // slicing, because every frame already holds its own copy.
            if (pic != null && pic.getWidth() * pic.getHeight() > 2000000)
            {
                if (pic != null && !pic.IsDisposed)
                {
                    pic.Dispose();
                    pic = null;
                }
            }


            // getRawFrameCount returns oldSize, so this keeps an existing custom sequence and
            // builds the identity raw sequence only when no custom one is set.
            if (this.oldSize <= this.getRawFrameCount())
            {
                if (this.customFrameSequence == null)
                {
                    this.setRawFrameSequence();
                }
            }
            else
            {
                this.customFrameSequence = null;
                this.setRawFrameSequence();
                this.currentFrameIndex = 0;
            }


        }

        private void setRawFrameSequence()
        {
            // Identity sequence 0..n-1, where n is the frame count.
            this.rawFrameSequence = new int[this.getRawFrameCount()];

            for (int i = 0; i < this.getRawFrameCount(); i++)
            {
                this.rawFrameSequence[i] = i;
            }
        }

        public int getRawFrameCount()
        {
            return oldSize;
        }

        private int[] getFrameSequence()
        {
            // A custom sequence takes precedence over the raw one.
            if (this.customFrameSequence != null)
            {
                return this.customFrameSequence;
            }

            return this.rawFrameSequence;
        }

        public int getFrameSequenceLength()
        {
            return this.getFrameSequence().GetLength(0);
        }

        public int getFrame()
        {
            return this.currentFrameIndex;
        }

        public void nextFrame()
        {
            // Wraps at the end; for example, with a sequence of length 6, index 5 goes to 0.
            this.currentFrameIndex = ++this.currentFrameIndex % this.getFrameSequenceLength();
        }

        public void prevFrame()
        {
            this.currentFrameIndex--;
            if (this.currentFrameIndex < 0)
            {
                // Stepping back from index 0 wraps to the last entry of the active sequence.
                this.currentFrameIndex = this.getFrameSequenceLength() - 1;
            }
        }

        public void setFrame(int sequenceIndex)
        {
            // Negative indices are set to 0; any other value is stored as given.
            if (sequenceIndex < 0)
            {
                sequenceIndex = 0;
            }

            this.currentFrameIndex = sequenceIndex;
        }

        public void setFrameSequence(int[] sequence)
        {
            // The index restarts at 0 whenever the sequence changes.
            currentFrameIndex = 0;

            if (sequence == null)
            {
                // Passing null drops the custom sequence and restores the identity sequence.
                this.customFrameSequence = null;
                this.setRawFrameSequence();
                return;
            }

            // The sequence is copied, so later changes to the caller's array do not affect
            // playback.
            this.customFrameSequence = new int[sequence.GetLength(0)];
            Array.Copy(sequence, 0, this.customFrameSequence, 0, sequence.GetLength(0));
        }
    }
}
