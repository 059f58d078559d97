namespace javax.microedition.lcdui.game
{
    /// <summary>
    /// Base class for Layer objects.
    /// 
    /// A Layer is the abstract base class for any object that has a position and can be made to appear on the display. Layer defines a coordinate system and possesses geometrical attributes: position, size, and boundaries.
    ///
    /// See Also:
    /// GameCanvas, Sprite, TiledLayer, LayerManager
    /// </summary>
    public abstract class Layer
    {
        
        /// <summary>
        /// Upper-left corner, taken relative to the graphics origin when painting. Both coordinates
        /// start at zero.
        /// </summary>
        private int x;
        
        private int y;
        
        /// <summary>
        /// Size in pixels. It stays zero until setWidth or setHeight is called.
        /// </summary>
        private int width;
        
        private int height;
        
        /// <summary>
        /// Layers start visible, so a new layer is drawn unless it is hidden.
        /// </summary>
        private bool visible = true;
        
        /// <summary>
        /// Paints the Layer given the graphics context.
        /// The semantics of the paint method is that the Layer is drawn at a position, which is relative to the origin of the graphics context. The origin of the graphics context will initially be the upper-left corner of the physical display, and can be moved at any time via Graphics.translate() to any position.
        /// In MIDP 1.0, the graphics context had a clip that defines the area where painting can occur. This clipping area was set when the paint method was called, and cleared before the method returned. Therefore no save/restore of the clip was necessary when calling setClip() within the paint method. In MIDP 2.0, the clipping area is accessible to applications on an ongoing basis, via the other Graphics methods that access the clip (getClip(), getClipX(), getClipY(), getClipWidth(), getClipHeight(), clipRect(), setClip()). Clip state management becomes the responsibility of the application. In particular, applications that use the clipping APIs must observe the following guidelines:
        /// * The current clip must be saved before, and restored after, any call to setClip() or clipRect() within the paint method. The clip on entry to the paint method must be restored before returning from the paint method.
        /// * The setClip() or clipRect() method must not be called outside of the paint method. There is no need to access any state associated with clipping outside of the paint method.
        /// </summary>
        /// <param name="g"></param>
        public abstract void paint(Graphics g);
        
        /// <summary>
        /// Gets the height of this Layer.
        /// </summary>
        /// <returns></returns>
        public int getHeight() {
            return this.height;
        }
        
        /// <summary>
        /// Gets the width of this Layer.
        /// </summary>
        /// <returns></returns>
        public int getWidth() {
            return this.width;
        }
        
        /// <summary>
        /// Gets the x coordinate of the upper-left corner of this Layer.
        /// </summary>
        /// <returns></returns>
        public int getX() {
            return this.x;
        }
        
        /// <summary>
        /// Gets the y coordinate of the upper-left corner of this Layer.
        /// </summary>
        /// <returns></returns>
        public int getY() {
            return this.y;
        }
        
        /// <summary>
        /// Returns true if this Layer is visible.
        /// </summary>
        /// <returns></returns>
        public bool isVisible() {
            return this.visible;
        }
        
        /// <summary>
        /// Moves this Layer a relative distance. Its current position (x,y) is moved to (x+dx, y+dy).
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public void move(int dx, int dy) {
            // Relative update: from (10, 5), move(-3, 4) gives (7, 9). No range check is made, and
            // in an unchecked context a sum past int.MaxValue wraps to a negative coordinate.
            this.x += dx;
            this.y += dy;
        }
        
        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void setPosition(int x, int y) {
            // Absolute placement, which replaces any offset built up by earlier move calls.
            this.x = x;
            this.y = y;
        }
        
        /// <summary>
        /// Sets the visibility flag, which is used to prevent the Layer from being displayed, with painting operations and collision detections disabled.
        /// </summary>
        /// <param name="visible">
        /// true to show this Layer; false to hide this Layer.</param>
        public void setVisible(bool visible) {
            // This class only stores the flag. Painting and collision code must read isVisible to
            // honor it.
            this.visible = visible;
        }
        
        /// <summary>
        /// Sets the width of this Layer.
        /// </summary>
        /// <param name="width">
        /// new width in pixels.</param>
        public void setWidth(int width) {
            // Any value is stored, including zero or negative, with no check here.
            this.width = width;
        }
        
        /// <summary>
        /// Sets the height of this Layer.
        /// </summary>
        /// <param name="height">
        /// new height in pixels.</param>
        public void setHeight(int height) {
            // As with width, any value is accepted without a check.
            this.height = height;
        }
    }
}
