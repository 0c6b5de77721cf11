/*
 * Extension giving the square that bounds a circle, e.g. centre (10, 10) and radius 3 give (7, 7,
 * 6, 6).
 */
using System.Drawing;

using Emgu.CV;
using Emgu.CV.Structure;

namespace Mars.inPhoto.ImageProcessing.Detection
{
    public static class DrawingUtils
    {
        public static RectangleF ToRectangle(this CircleF circle)
        {
            var x = circle.Center.X - circle.Radius;
            var y = circle.Center.Y - circle.Radius;

            return new RectangleF(x, y, circle.Radius * 2, circle.Radius * 2);
        }
    }
}
