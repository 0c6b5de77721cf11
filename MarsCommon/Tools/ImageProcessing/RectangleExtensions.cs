using System.Drawing;

namespace Mars.Common.Tools.ImageProcessing
{
    public static class RectangleExtensions
    {
        /// <summary>
        /// Every coordinate multiplied by the factor, so a rectangle around the origin grows about
        /// it, e.g. (-10, -5, 20, 10) by 2 gives (-20, -10, 40, 20).
        /// </summary>
        public static RectangleF Scale(this RectangleF rect, float factor)
        {
            return new RectangleF(rect.X * factor, rect.Y * factor, rect.Width * factor, rect.Height * factor);
        }
    }
}
