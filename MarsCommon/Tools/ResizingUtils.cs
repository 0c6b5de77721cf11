using System;
using System.Drawing;

namespace Mars.Common.Tools
{
    /// <summary>
    /// Fitting sizes into bounds and reducing ratios.
    /// </summary>
    public static class ResizingUtils
    {
        public static bool FillsIn(Size size, Size bounds)
        {
            return size.Width <= bounds.Width && size.Height <= bounds.Height;
        }

        /// <summary>
        /// The largest rectangle of the size's aspect ratio inside bounds, centred in them, e.g. 100 x
        /// 200 in 300 x 300 gives (75, 0, 150, 300).
        /// </summary>
        public static Rectangle StretchTo(Size size, Size bounds)
        {
            var scale = Math.Min(bounds.Width / (double)size.Width, bounds.Height / (double)size.Height);
            var width = (int)Math.Round(size.Width * scale);
            var height = (int)Math.Round(size.Height * scale);
            return new Rectangle((bounds.Width - width) / 2, (bounds.Height - height) / 2, width, height);
        }

        /// <summary>
        /// The ratio in lowest whole terms, e.g. 400 x 300 gives 4 x 3.
        /// </summary>
        public static SizeF SimplifyRatio(double width, double height)
        {
            var w = (long)Math.Round(width);
            var h = (long)Math.Round(height);
            var divisor = GreatestCommonDivisor(w, h);
            return divisor == 0 ? new SizeF(w, h) : new SizeF(w / divisor, h / divisor);
        }

        private static long GreatestCommonDivisor(long a, long b)
        {
            return b == 0 ? a : GreatestCommonDivisor(b, a % b);
        }
    }
}
