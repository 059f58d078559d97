/*
 * Rectangle helpers on XNA's Rectangle: the overlap area of two rectangles, and an overlap test
 * taken from raw positions and sizes.
 */
using Microsoft.Xna.Framework;

namespace Sasquatch.helpers
{
    public static class Utils
    {
        public static Rectangle Intersection(Rectangle a, Rectangle b)
        {
            return Rectangle.Intersect(a, b);
        }

        // true where the two rectangles share some area
        public static bool intersecate(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
        {
            // Rectangles that only touch along an edge do not count as intersecting.
            return new Rectangle(x1, y1, w1, h1).Intersects(new Rectangle(x2, y2, w2, h2));
        }
    }
}
