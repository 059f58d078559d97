/*
 * Animates and draws a frame-based sprite on the Graphics wrapper, and tests it for collisions
 * with other sprites and tiled layers. setImage, which every constructor reaches, slices a sheet
 * image into equal frames and keeps each frame both as its own Image in pics and as a Color array
 * in pics_pixels; the Image[] constructor replaces both with the supplied images.
 * currentFrameIndex points into the active frame sequence, which is the custom one if set and
 * otherwise the identity sequence. paint, getPixelData and the pixel-level collidesWith all
 * resolve the actual frame through that sequence. While a handled trail style is enabled, paint
 * also draws a fading trail from timestamped position samples that it records on each call.
 */
namespace javax.microedition.lcdui.game
{
    using java.lang;
    using java.util;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Sasquatch.helpers;
    
    
    /// <summary>
    /// Class to handle sprite objects
    /// </summary>
    public class Sprite : Layer
    {
        
        /// <summary>
        /// Flip image 0 degrees
        /// </summary>
        public const int TRANS_NONE = 0;
        
        /// <summary>
        /// Flip image 90 degrees
        /// </summary>
        public const int TRANS_ROT90 = 5;
        
        /// <summary>
        /// Flip image 180 degrees
        /// </summary>
        public const int TRANS_ROT180 = 3;
        
        /// <summary>
        /// Flip image 270 degrees
        /// </summary>
        public const int TRANS_ROT270 = 6;
        
        /// <summary>
        /// Mirror and mirror-plus-rotation codes; like the rotation codes, a value here is only
        /// stored by setTransform and handed to drawImage as the transform argument.
        /// </summary>
        public const int TRANS_MIRROR = 2;
        
        public const int TRANS_MIRROR_ROT90 = 7;
        
        public const int TRANS_MIRROR_ROT180 = 1;
        
        public const int TRANS_MIRROR_ROT270 = 4;
        
        /// <summary>
        /// TRAIL_* values pick the effect that paint draws when trails are enabled through
        /// setTrail.
        /// </summary>
        public const byte TRAIL_GHOST = 0;
        
        public const byte TRAIL_TRAIL = 1;
        
        public const byte TRAIL_TRAIL_LIGHT = 3;
        
        public const byte TRAIL_PARTICLES = 2;
        
        /// <summary>
        /// Reference pixel offset from the layer's upper-left corner; getRefPixelX and getRefPixelY
        /// add it to the position.
        /// </summary>
        public int refX;
        
        public int refY;
        
        /// <summary>
        /// Identity sequence 0..oldSize-1, rebuilt by setRawFrameSequence; used whenever
        /// customFrameSequence is null.
        /// </summary>
        public int[] rawFrameSequence;
        
        /// <summary>
        /// Caller-supplied frame order copied in by setFrameSequence; when set it takes precedence
        /// over rawFrameSequence.
        /// </summary>
        public int[] customFrameSequence;
        
        /// <summary>
        /// Position within the active sequence, not a frame number; the frame drawn is
        /// getFrameSequence()[currentFrameIndex].
        /// </summary>
        public int currentFrameIndex;
        
        /// <summary>
        /// One of the TRANS_* codes, passed unchanged to every drawImage call in paint.
        /// </summary>
        public int transform;
        
        /// <summary>
        /// Size of a single frame in pixels, set by setImage, which also makes it the Layer width
        /// and height.
        /// </summary>
        public int rawHeight;
        
        public int rawWidth;
        
        /// <summary>
        /// Collision rectangle offset from the layer position; setImage resets it to the full frame
        /// when the frame size changes.
        /// </summary>
        public int collisionX;
        
        public int collisionY;
        
        public int collisionWidth;
        
        public int collisionHeight;
        
        public string sRes;
        
        /// <summary>
        /// Number of frames, reported by getRawFrameCount and used to size pics, pics_pixels and
        /// rawFrameSequence.
        /// </summary>
        public int oldSize;
        
        /// <summary>
        /// Frame count that setImage falls back on when given no image; the Image[] constructor
        /// sets it to the array length.
        /// </summary>
        public int frames;
        
        /// <summary>
        /// The full source sheet that frames are cut from.
        /// </summary>
        private Image pic;
        
        /// <summary>
        /// One Image per frame, indexed by frame number; paint draws from this array.
        /// </summary>
        private Image[] pics;
        
        /// <summary>
        /// Pixel colors of each frame in row-major order, width times height, read by the
        /// pixel-level collision tests.
        /// </summary>
        private Color[][] pics_pixels;
        
        private bool isGifType;
        
        /// <summary>
        /// Rotation, zoom and alpha are passed straight to drawImage; setImage resets them to 0, 1
        /// and 255.
        /// </summary>
        private int rotation;
        
        private float ZoomFactor;
        
        /// <summary>
        /// Trail state set by setTrail; trails holds long[4] samples of frame number, x, y and
        /// timestamp in milliseconds, and TRAIL_MS is how long a sample lives.
        /// </summary>
        private bool TRAIL;
        
        private int TRAIL_MS;
        
        private Vector trails;
        
        private byte TRAILTYPE;
        
        private byte AlphaFactor;

        /// <summary>
        /// Vector form of refX/refY that paint passes to drawImage; setImage resets it to (0,0)
        /// without touching refX and refY.
        /// </summary>
        public Vector2 ReferencePixel;

        /// <summary>
        /// Rebuilds frames from the source's image at its frame size, then copies state; the two
        /// sequence arrays are assigned by reference, so both sprites share them. Rotation, zoom,
        /// alpha and trail settings are not copied and start at setImage's defaults.
        /// </summary>
        public Sprite(Sprite sprite) : 
                this(sprite.getIMG(), sprite.getWidth(), sprite.getHeight()) {
            this.refX = sprite.refX;
            this.refY = sprite.refY;
            this.rawFrameSequence = sprite.rawFrameSequence;
            this.customFrameSequence = sprite.customFrameSequence;
            this.currentFrameIndex = sprite.currentFrameIndex;
            this.transform = sprite.transform;
            this.collisionX = sprite.collisionX;
            this.collisionY = sprite.collisionY;
            this.collisionWidth = sprite.collisionWidth;
            this.collisionHeight = sprite.collisionHeight;
            this.sRes = sprite.sRes;
            this.oldSize = sprite.oldSize;
            this.frames = sprite.frames;
        }

        /// <summary>
        /// Frame size equals image size, so the whole image becomes a single frame.
        /// </summary>
        public Sprite(Image image) {
            this.isGifType = false;
            this.setImage(image, image.getWidth(), image.getHeight());
        }

        /// <summary>
        /// setImage first slices images[0] as one frame, then pics and pics_pixels are replaced by
        /// the whole array and its pixel data, and the frame count and identity sequence are
        /// rebuilt for that length. An empty array fails at images[0].
        /// </summary>
        public Sprite(Image[] images) {
            this.isGifType = true;
            this.setImage(images[0], images[0].getWidth(), images[0].getHeight());
            this.pics = images;
            this.pics_pixels = new Color[this.pics.Length][];
            for (int i = 0; i < this.pics.Length; i++) {
                // Each buffer is sized to that image's own width times height.
                this.pics_pixels[i] = new Color[this.pics[i].getWidth() * this.pics[i].getHeight()];
                this.pics[i].GetData(this.pics_pixels[i]);
            }
            this.frames = this.pics.Length;
            this.oldSize = this.frames;
            this.setRawFrameSequence();
        }

        /// <summary>
        /// setImage uses integer division, so edge pixels beyond whole frames belong to no frame: a
        /// 100-pixel-wide image with 32-pixel frames gives 3 columns and 4 unused pixels.
        /// </summary>
        public Sprite(Image image, int frameWidth, int frameHeight) {
            this.isGifType = false;
            this.setImage(image, frameWidth, frameHeight);
        }

        /// <summary>
        /// Gets the Sprite-instance itself
        /// </summary>
        /// <returns></returns>
        public Sprite getSprite() {
            return this;
        }

        /// <summary>
        /// Gets the Image object from the sprite
        /// </summary>
        /// <returns></returns>
        public Image getIMG() {
            return this.pic;
        }
        
        /// <summary>
        /// Rotate, Zoom and Alpha add to the current value, while the set* variants replace it.
        /// </summary>
        public void Rotate(int degree) {
            this.rotation += degree;
        }
        
        public void setRotation(int degree) {
            this.rotation = degree;
        }
        
        public void Zoom(float zoom) {
            this.ZoomFactor += zoom;
        }
        
        public void setZoom(float zoom) {
            this.ZoomFactor = zoom;
        }
        
        /// <summary>
        /// Enabling starts a new empty sample list and discards any earlier samples; disabling
        /// drops the list.
        /// </summary>
        public void setTrail(bool activate, int millisecs, byte type) {
            this.TRAIL = activate;
            this.TRAIL_MS = millisecs;
            this.TRAILTYPE = type;
            if (activate) {
                this.trails = new Vector();
            }
            else {
                this.trails = null;
            }
        }
        
        /// <summary>
        /// byte compound addition wraps modulo 256 in the default unchecked context, so 200 plus
        /// 100 gives 44.
        /// </summary>
        public void Alpha(byte alpha) {
            this.AlphaFactor += alpha;
        }
        
        public void setAlpha(byte alpha) {
            this.AlphaFactor = alpha;
        }
        
        public override void paint(Graphics g) {
            // i is the actual frame number resolved through the active sequence; it indexes pics
            // below.
            int i = this.getFrameSequence()[this.currentFrameIndex];
            if (!this.isVisible()) {
                return;
            }
            if (!this.isGifType) {
                if ((this.isVisible() && ((this.sRes != null) 
                                && !this.sRes.Equals("") || (this.pic != null)))) {
                    int clipX = g.getClipX();
                    int clipY = g.getClipY();
                    int clipWidth = g.getClipWidth();
                    int clipHeight = g.getClipHeight();

                    int numCols = this.pic.getWidth() / this.rawWidth;
                    int numRows = this.pic.getHeight() / this.rawHeight;

                    int CuadroActualx = i % numCols;
                    int CuadroActualy = i / numCols;
                    int PosCuadroActualx = -this.rawWidth * CuadroActualx;
                    int PosCuadroActualy = -this.rawHeight * CuadroActualy;

                    g.setClip(this.getX(), this.getY(), this.rawWidth, this.rawHeight);

                    g.drawImage(this.pic, this.getX() + PosCuadroActualx, this.getY()
                                    + PosCuadroActualy, (javax.microedition.lcdui.Graphics.TOP 
                                    | javax.microedition.lcdui.Graphics.LEFT), this.transform, 
                                    this.rotation, this.ReferencePixel, this.ZoomFactor, this.AlphaFactor);
                    g.setClip(clipX, clipY, clipWidth, clipHeight);
                }
            }
            else {

                // Each handled style draws the recorded samples, removes expired ones and then
                // appends the current frame, position and time, so the samples drawn come from
                // earlier calls.
                if (this.TRAIL) {
                    switch (TRAILTYPE) {
                        case TRAIL_GHOST:
                            // Iterates over a clone so removeElement on trails does not disturb
                            // the enumeration.
                            System.Collections.ArrayList List = ((System.Collections.ArrayList)(this.trails.Clone()));
                            if (this.trails != null) {
                                foreach (long[] Trail in List) {
                                    // Ghost alpha fades linearly with age: AlphaFactor 255,
                                    // TRAIL_MS 500 and a sample 250 ms old give 255 * 0.3 * 0.5 =
                                    // 38.
                                    byte AlphaDecreaser = ((byte)((this.AlphaFactor * 0.3F) * (1 - ((float)(java.lang.system.currentTimeMillis() - Trail[3]) / this.TRAIL_MS))));
                                    // Each ghost uses the frame stored in its sample, not the
                                    // current frame.
                                    g.drawImage(this.pics[((int)Trail[0])], ((int)Trail[1]), ((int)Trail[2]), (javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT), this.transform, this.rotation, this.ReferencePixel, this.ZoomFactor, AlphaDecreaser);
                                    // A sample is removed only after it has been drawn in this
                                    // call.
                                    if ((Trail[3] + this.TRAIL_MS) < java.lang.system.currentTimeMillis()) {
                                        this.trails.removeElement(Trail);
                                    }
                                }
                            }
                            long[] Status1 = new long[4];
                            Status1[0] = i;
                            Status1[1] = this.getX();
                            Status1[2] = this.getY();
                            Status1[3] = java.lang.system.currentTimeMillis();
                            this.trails.addElement(Status1);
                            break;
                        case TRAIL_TRAIL:
                            System.Collections.ArrayList 
                                        List2 = ((System.Collections.ArrayList)(this.trails.Clone()));
                            if (this.trails != null) {
                                int index = 0;
                                // Holds every stored sample plus the current position as the last
                                // entry, so index ends equal to the stored count.
                                Vector2[] list = new Vector2[List2.Count + 1];
                                foreach (long[] Trail in List2) {
                                    list[index] = new Vector2(Trail[1], Trail[2]);
                                    if ((Trail[3] + this.TRAIL_MS) < java.lang.system.currentTimeMillis()) {
                                        this.trails.removeElement(Trail);
                                    }
                                    index++;
                                }
                                list[index] = new Vector2(this.getX(), this.getY());
                                // Motion blur is drawn additively, and the blend mode is put back
                                // to alpha blending afterwards.
                                g.setBlendMode(Graphics.BLEND_ADDITIVE);
                                // Needs more than four stored samples; with fewer, only the plain
                                // frame is drawn.
                                if (index > 4) {
                                    for (float MotionBlurAlpha = 0.0F; MotionBlurAlpha <= 1.1; MotionBlurAlpha += 0.05F) {
                                        // CatmullRom interpolates between its second and third
                                        // points, here from the middle sample to the current
                                        // position, with the oldest sample shaping the start; with
                                        // index 7 the middle is list[Ceiling(3.5)] = list[4].
                                        // Amounts just over 1 extrapolate slightly past the
                                        // current position.
                                        Vector2 MotionBlur = Vector2.CatmullRom(list[0], list[((int)(System.Math.Ceiling(((double)(index) / 2))))], list[index], list[index], MotionBlurAlpha);
                                        // Copies fade in toward the current position: at amount
                                        // 0.5 with AlphaFactor 255, alpha is 255 * 0.5 * 0.5 = 63.
                                        byte AlphaDecreaser = ((byte)((this.AlphaFactor * 0.5F) * MotionBlurAlpha));
                                        // Every blur copy uses the current frame i.
                                        g.drawImage(this.pics[i], ((int)MotionBlur.X), ((int)MotionBlur.Y), (javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT), this.transform, this.rotation, this.ReferencePixel, this.ZoomFactor, AlphaDecreaser);
                                    }
                                }
                                g.setBlendMode(Graphics.BLEND_ALPHABLEND);
                            }
                            long[] Status = new long[4];
                            Status[0] = i;
                            Status[1] = this.getX();
                            Status[2] = this.getY();
                            Status[3] = java.lang.system.currentTimeMillis();
                            this.trails.addElement(Status);
                            break;
                        
                        // Same as TRAIL_TRAIL but with 0.1 steps, about half as many copies, and a
                        // 0.25 alpha factor, giving a fainter trail.
                        case TRAIL_TRAIL_LIGHT:
                            {
                                System.Collections.ArrayList List3 = ((System.Collections.ArrayList)(this.trails.Clone()));
                                if (this.trails != null) {
                                    int IndexTrail = 0;
                                    Vector2[] listTrail = new Vector2[List3.Count + 1];
                                    foreach (long[] Trail in List3) {
                                        listTrail[IndexTrail] = new Vector2(Trail[1], Trail[2]);
                                        if ((Trail[3] + this.TRAIL_MS) < java.lang.system.currentTimeMillis()) {
                                            this.trails.removeElement(Trail);
                                        }
                                        IndexTrail++;
                                    }
                                    listTrail[IndexTrail] = new Vector2(this.getX(), this.getY());
                                    g.setBlendMode(Graphics.BLEND_ADDITIVE);
                                    if (IndexTrail > 4) {
                                        for (float TrailAlpha = 0.0F; TrailAlpha <= 1.1; TrailAlpha += 0.1F) {
                                            Vector2 MotionBlur = Vector2.CatmullRom(listTrail[0], listTrail[((int)(System.Math.Ceiling(((double)(IndexTrail) / 2))))], listTrail[IndexTrail], listTrail[IndexTrail], TrailAlpha);
                                            byte AlphaDecreaser = ((byte)((this.AlphaFactor * 0.25F) * TrailAlpha));
                                            g.drawImage(this.pics[i], ((int)MotionBlur.X), ((int)MotionBlur.Y), (javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT), this.transform, this.rotation, this.ReferencePixel, this.ZoomFactor, AlphaDecreaser);
                                        }
                                    }                                    
                                    g.setBlendMode(Graphics.BLEND_ALPHABLEND);
                                }
                                long[] Status3 = new long[4];
                                Status3[0] = i;
                                Status3[1] = this.getX();
                                Status3[2] = this.getY();
                                Status3[3] = java.lang.system.currentTimeMillis();
                                this.trails.addElement(Status3);
                                break;
                            }
                        default:
                            break;
                    }
                }

                // The current frame is drawn last at full AlphaFactor, on top of any trail.
                g.drawImage(this.pics[i], this.getX(), this.getY(), (javax.microedition.lcdui.Graphics.TOP | javax.microedition.lcdui.Graphics.LEFT), this.transform, this.rotation, this.ReferencePixel, this.ZoomFactor, this.AlphaFactor);
            }
        }

        /// <summary>
        /// Hidden sprites never collide. Both pixel arrays come from the frame each sprite
        /// currently shows.
        /// </summary>
        public bool collidesWith(Sprite s, bool pixelLevel) {
            if (!s.isVisible() || !this.isVisible()) {
                return false;
            }
            if (pixelLevel) {
                // Collision rectangles bound the area tested, while the frame rectangles map
                // screen pixels into each frame's pixel array.
                return Sprite.IntersectPixels(new Rectangle((this.getX() + this.collisionX), (this.getY() + this.collisionY), this.collisionWidth, this.collisionHeight), new Rectangle(this.getX(), this.getY(), this.rawWidth, this.rawHeight), this.pics_pixels[this.getFrameSequence()[this.currentFrameIndex]], new Rectangle((s.getX() + s.collisionX), (s.getY() + s.collisionY), s.collisionWidth, s.collisionHeight), new Rectangle(s.getX(), s.getY(), s.rawWidth, s.rawHeight), s.getPixelData());
            }
            else {
                // Without pixelLevel, only the two collision rectangles are compared.
                return Sasquatch.helpers.Utils.intersecate((s.getX() + s.collisionX), (s.getY() + s.collisionY), s.collisionWidth, s.collisionHeight, (this.getX() + this.collisionX), (this.getY() + this.collisionY), this.collisionWidth, this.collisionHeight);
            }
        }
        
        /// <summary>
        /// Only this sprite's visibility is checked. Cells holding 0 count as empty and are
        /// skipped, and the first matching cell returns true, scanning columns and then rows.
        /// </summary>
        public bool collidesWith(TiledLayer t, bool pixelLevel) {
            if (!this.isVisible()) {
                return false;
            }
            if (pixelLevel) {
                for (int i = 0; i < t.getColumns(); i++) {
                    for (int j = 0; j < t.getRows(); j++) {
                        Rectangle cell = new Rectangle(t.getX() + i * t.getCellWidth(), t.getY() + j * t.getCellHeight(), t.getCellWidth(), t.getCellHeight());
                        // The && order runs the pixel test only for non-empty cells whose
                        // rectangle overlaps the collision rectangle; the cell serves as both clip
                        // and frame rectangle for the tile's pixels.
                        bool intersects = (t.getCell(i, j) != 0) &&
                        Sasquatch.helpers.Utils.intersecate(t.getX() + i * t.getCellWidth(),
                                        t.getY() + j * t.getCellHeight(),
                                        t.getCellWidth(), t.getCellHeight(),
                                        this.getX() + this.collisionX, this.getY() 
                                        + this.collisionY,
                                        this.collisionWidth, this.collisionHeight) &&
                        Sprite.IntersectPixels(cell, cell, t.getTilePixels(t.getCell(i, j)), new Rectangle((this.getX() + this.collisionX), (this.getY() + this.collisionY), this.collisionWidth, this.collisionHeight), new Rectangle(this.getX(), this.getY(), this.rawWidth, this.rawHeight), this.getPixelData());
                        if (intersects) {
                            return true;
                        }
                    }
                }
                return false;
            }
            for (int i = 0; i < t.getColumns(); i++) {
                for (int j = 0; j < t.getRows(); j++) {
                    bool intersects = (t.getCell(i, j) != 0) && Sasquatch.helpers.Utils.intersecate((t.getX()
                                + (i * t.getCellWidth())), (t.getY()
                                + (j * t.getCellHeight())), t.getCellWidth(), t.getCellHeight(), this
                                    .getX() + this.collisionX, (this.getY() + this.collisionY), this.collisionWidth, this.collisionHeight);
                    if (intersects) {
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Pixels of the frame currently shown, in row-major order.
        /// </summary>
        public Color[] getPixelData() {
            return this.pics_pixels[this.getFrameSequence()[this.currentFrameIndex]];
        }

        /// <summary>
        /// Scans the overlap of the two clip rectangles and returns true at the first pixel where
        /// both frames have nonzero alpha; an empty overlap leaves the loops unrun and gives false.
        /// </summary>
        private static bool IntersectPixels(Rectangle rectangleA, Rectangle frameA, 
                        Color[] dataA, Rectangle rectangleB, Rectangle frameB, Color[] dataB) {
            int top = System.Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = System.Math.Min(rectangleA.Bottom, rectangleB.Bottom);

            int left = System.Math.Max(rectangleA.Left, rectangleB.Left);
            int right = System.Math.Min(rectangleA.Right, rectangleB.Right);

            for (int y = top; y < bottom; y++) {
                for (int x = left; x < right; x++) {
                    // Row-major index into each frame: a frame at (100,50) with width 32 maps
                    // pixel (105,52) to 5 + 2 * 32 = 69.
                    int indexA = (x - frameA.Left) + ((y - frameA.Top) 
                                    * frameA.Width);
                    int indexB = (x - frameB.Left) + ((y - frameB.Top) 
                                    * frameB.Width);

                    // Positions outside either pixel array are skipped rather than read.
                    if ((indexA >= 0) && (indexA < dataA.Length) && (indexB >= 0) 
                                    && (indexB < dataB.Length)) {
                        Microsoft.Xna.Framework.Color a = dataA[indexA];
                        Microsoft.Xna.Framework.Color b = dataB[indexB];
                        if ((a.A != 0) && (b.A != 0)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Coordinates are relative to the layer position; the collision tests add getX() and
        /// getY().
        /// </summary>
        public void defineCollisionRectangle(int x, int y, int width, int height) {
            this.collisionX = x;
            this.collisionY = y;
            this.collisionWidth = width;
            this.collisionHeight = height;
        }
        
        public int getRefPixelX() {
            return (this.getX() + this.refX);
        }
        
        public int getRefPixelY() {
            return (this.getY() + this.refY);
        }
        
        /// <summary>
        /// Sets both refX/refY and the ReferencePixel vector that paint hands to drawImage.
        /// </summary>
        public void defineReferencePixel(int x, int y) {
            this.refX = x;
            this.refY = y;
            this.ReferencePixel = new Vector2(x, y);
        }
        
        public void setTransform(int transf) {
            this.transform = transf;
        }
        
        /// <summary>
        /// Resets the drawing parameters, then slices the image row by row into frameWidth by
        /// frameHeight frames, filling pics_pixels and a new Image per frame in pics.
        /// </summary>
        public void setImage(Image image, int frameWidth, int frameHeight) {
            this.ReferencePixel = new Vector2(0, 0);
            this.rotation = 0;
            this.ZoomFactor = 1;
            this.AlphaFactor = 255;
		
            this.pic = image;
            // Collision rectangle and layer size change only when the frame size does, so a custom
            // collision rectangle survives reloading a sheet with the same frame size.
            if (((this.rawWidth != frameWidth) || (this.rawHeight != frameHeight))) {
                this.rawWidth = frameWidth;
                this.rawHeight = frameHeight;
                this.setWidth(frameWidth);
                this.setHeight(frameHeight);
                this.defineCollisionRectangle(0, 0, frameWidth, frameHeight);
            }
            if (image != null) {
                // Frame count is columns times rows: a 96x64 sheet with 32x32 frames gives 3 * 2 =
                // 6.
                this.oldSize = image.getWidth() / rawWidth * (image.getHeight() / rawHeight);
            }
            else {
                this.oldSize = this.frames;
            }
            this.pics = new Image[this.oldSize];
            this.pics_pixels = new Color[this.oldSize][];
            for (int i = 0; i < this.oldSize; i++) {
                int numCols = this.pic.getWidth() / frameWidth;
                int numRows = this.pic.getHeight() / frameHeight;
                // Frame i sits at column i % numCols and row i / numCols: with 3 columns, frame 4
                // is cropped from (32,32).
                int posx = i % numCols;
                int posy = i / numCols;
                int CuadroX = frameWidth * posx;
                int CuadroY = frameHeight * posy;
                this.pics_pixels[i] = new Microsoft.Xna.Framework.Color
                                [frameWidth * frameHeight];
                Rectangle croppedPicRectangle = new Rectangle(CuadroX, CuadroY,
                                frameWidth, frameHeight);
                // Copies the cropped rectangle's pixels into the frame's buffer, which then fills
                // the new frame Image.
                this.pic.GetData(0, croppedPicRectangle, this.pics_pixels[i], 0,
                                (frameWidth * frameHeight));
                this.pics[i] = new javax.microedition.lcdui.Image(this.pic.GraphicsDevice,
                                frameWidth, frameHeight, this.pic.LevelCount > 1, this.pic.Format);
                this.pics[i].SetData(this.pics_pixels[i]);
            }
            // Marks the sprite so paint draws from pics.
            this.isGifType = true;
            // Sheets over 2,000,000 pixels, such as 2048x1024, are disposed once sliced, after
            // which getIMG returns null.
            if (((this.pic != null) && !(this.pic.IsDisposed)) 
                            && (this.pic.getWidth() * this.pic.getHeight() > 2000000)) {
                this.pic.Dispose();
                this.pic = null;
            }
            if ((this.oldSize <= this.getRawFrameCount())) {
                // An existing custom sequence is kept; otherwise the identity sequence is rebuilt
                // for the new frame count.
                if ((this.customFrameSequence == null)) {
                    this.setRawFrameSequence();
                }
            }
            else {
                this.customFrameSequence = null;
                this.setRawFrameSequence();
                this.currentFrameIndex = 0;
            }
        }
        
        /// <summary>
        /// Fills 0, 1, ..., oldSize-1, so with no custom sequence the sequence index equals the
        /// frame number.
        /// </summary>
        private void setRawFrameSequence() {
            this.rawFrameSequence = new int[this.getRawFrameCount()];
            for (int i = 0; i < getRawFrameCount(); i++) {
                this.rawFrameSequence[i] = i;
            }
        }
        
        public int getRawFrameCount() {
            return this.oldSize;
        }
        
        private int[] getFrameSequence() {
            if ((this.customFrameSequence != null)) {
                return this.customFrameSequence;
            }
            else {
                return this.rawFrameSequence;
            }
        }
        
        /// <summary>
        /// Length of whichever sequence is active, the custom one when set.
        /// </summary>
        public int getFrameSequenceLength() {
            return this.getFrameSequence().GetLength(0);
        }
        
        /// <summary>
        /// Returns the sequence index, not the frame number it maps to.
        /// </summary>
        public int getFrame() {
            return this.currentFrameIndex;
        }

        /// <summary>
        /// Defines the next frame in the sequence
        /// </summary>
        public void nextFrame() {
            // Wraps past the end: with length 4, index 3 becomes 0.
            this.currentFrameIndex = (this.currentFrameIndex + 1)
                            % this.getFrameSequenceLength();
        }

        /// <summary>
        /// Defines the prev frame in the sequence
        /// </summary>
        public void prevFrame() {
            // Stepping back from 0 wraps to the last sequence index.
            this.currentFrameIndex--;
            if ((this.currentFrameIndex < 0)) {
                this.currentFrameIndex = (this.getFrameSequenceLength() - 1);
            }
        }
        
        /// <summary>
        /// Sets the current frame index.
        /// </summary>
        /// <param name="sequenceIndex"></param>
        public void setFrame(int sequenceIndex) {
            // Negative indexes are clamped to 0.
            if ((sequenceIndex < 0)) {
                sequenceIndex = 0;
            }
            this.currentFrameIndex = sequenceIndex;
        }
        
        /// <summary>
        /// Set a new image sequence
        /// </summary>
        /// <param name="sequence"></param>
        public void setFrameSequence(int[] sequence) {
            // Always restarts at the first entry. null restores the identity sequence; otherwise
            // the array is copied, so later changes by the caller have no effect.
            this.currentFrameIndex = 0;
            if ((sequence == null)) {
                this.customFrameSequence = null;
                this.setRawFrameSequence();
            }
            else {
                this.customFrameSequence = new int[sequence.GetLength(0)];
                System.Array.Copy(sequence, 0, this.customFrameSequence, 0, 
                                sequence.GetLength(0));
            }
        }
    }
}
