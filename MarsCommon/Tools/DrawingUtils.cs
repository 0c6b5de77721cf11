using System;
using System.Drawing;

namespace Mars.Common.Tools
{
    /// <summary>
    /// Centres, scaling and angles of the drawing structures.
    /// </summary>
    public static class DrawingUtils
    {
        public static Point Center(Rectangle rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        public static PointF Center(this RectangleF rect)
        {
            return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        public static Point Center(Size size)
        {
            return new Point(size.Width / 2, size.Height / 2);
        }

        /// <summary>
        /// Every coordinate multiplied by the factor, e.g. (10, -4) by 0.5 gives (5, -2).
        /// </summary>
        public static PointF Scale(PointF point, double factor)
        {
            return new PointF((float)(point.X * factor), (float)(point.Y * factor));
        }

        public static Point Scale(Point point, double factor)
        {
            return new Point((int)Math.Round(point.X * factor), (int)Math.Round(point.Y * factor));
        }

        public static Rectangle Scale(Rectangle rect, double factor)
        {
            return new Rectangle(Scale(rect.Location, factor), new Size(Scale(new Point(rect.Size), factor)));
        }

        /// <summary>
        /// The rectangle grown by the factor about its own centre, e.g. (10, 10, 20, 20) by 2 gives
        /// (0, 0, 40, 40).
        /// </summary>
        public static Rectangle Zoom(Rectangle rect, float factor)
        {
            var center = Center(rect);
            var width = (int)Math.Round(rect.Width * factor);
            var height = (int)Math.Round(rect.Height * factor);
            return new Rectangle(center.X - width / 2, center.Y - height / 2, width, height);
        }

        /// <summary>
        /// The same angle within -180..180 degrees, e.g. 270 gives -90.
        /// </summary>
        public static double NormalizeAngle(double angle)
        {
            angle %= 360;
            if (angle > 180) angle -= 360;
            if (angle < -180) angle += 360;
            return angle;
        }
    }
}
