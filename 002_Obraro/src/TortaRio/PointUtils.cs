using System.Windows;

namespace TortaRio
{
    /// <summary>
    /// Point and vector arithmetic done one coordinate at a time.
    /// </summary>
    public class PointUtils
    {
        /// <summary>
        /// The vector that points from p2 to p1.
        /// </summary>
        public static Vector Subtract(Point p1, Point p2)
        {
            return new Vector(p1.X - p2.X, p1.Y - p2.Y);
        }
        public static Point Subtract(Point p, Vector v)
        {
            return new Point(p.X - v.X, p.Y - v.Y);
        }
        public static Point Add(Point p, Vector v)
        {
            return new Point(v.X + p.X, v.Y + p.Y);
        }

    }
}
