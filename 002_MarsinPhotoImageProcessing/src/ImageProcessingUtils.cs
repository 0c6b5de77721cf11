/*
 * Helpers for rotating points and images, with angles in degrees. The two Rotate overloads turn a
 * point about the origin, and CalculateRotationAngle measures how far a dragged point has turned
 * about a centre. RotateImage draws an image into a new bitmap enlarged to the rotated bounds.
 * RotateImageSimplified draws it rotated about its centre into a bitmap of the source size,
 * clipping the corners. Both image methods return a new bitmap for the caller to dispose.
 */
using System;
using System.Drawing;

namespace Mars.inPhoto.ImageProcessing
{
    public static class ImageProcessingUtils
    {
        /// <summary>
        /// Rotates about (0, 0); with y pointing down, as in screen coordinates, a positive angle
        /// turns clockwise, e.g. (10, 0) at 90 degrees gives (0, 10). Coordinates are rounded to
        /// the nearest integer.
        /// </summary>
        public static Point Rotate(Point p, float angle)
        {
            double theta = System.Math.PI / 180 * angle;
            int x = (int)System.Math.Round(p.X * System.Math.Cos(theta) - p.Y * System.Math.Sin(theta));
            int y = (int)System.Math.Round(p.Y * System.Math.Cos(theta) + p.X * System.Math.Sin(theta));
            return new Point(x, y);
        }

        /// <summary>
        /// Same rotation, without rounding.
        /// </summary>
        public static PointF Rotate(PointF point, float angle)
        {
            double theta = System.Math.PI / 180 * angle;
            double x = point.X * System.Math.Cos(theta) - point.Y * System.Math.Sin(theta);
            double y = point.Y * System.Math.Cos(theta) + point.X * System.Math.Sin(theta);
            return new PointF((float)x, (float)y);
        }
        /// <summary>
        /// Returns the change in degrees from the angle of previous about center to that of
        /// current: relative points (10, 0) then (10, 10) give atan(0) = 0 and atan(1) = 45
        /// degrees, so 45.
        /// </summary>
        public static double CalculateRotationAngle(Point current, Point previous, Point center)
        {
            double x = previous.X - center.X;
            double y = previous.Y - center.Y;
            double x1 = current.X - center.X;
            double y1 = current.Y - center.Y;

            // A point straight above or below center would make the slope a division by zero, so
            // the step is reported as 0.
            if (x == 0 || x1 == 0)
                return 0;

            var a = Math.Atan(y / x);
            var a1 = Math.Atan(y1 / x1);
            var aa = a1 - a;
            aa *= 180 / Math.PI;

            var right1 = current.X >= center.X;
            var right = previous.X >= center.X;
            // Crossing the vertical line through center flips the Atan branch by 180 degrees, so
            // the difference is taken 180 degrees back towards zero, e.g. 178 becomes -2.
            if (right != right1)
            {
                aa = aa > 0 ? aa - 180 : aa + 180;
            }
            return aa;

        }

        public static Bitmap RotateImage(Image image, float angle)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            double w = image.Width;
            double h = image.Height;
            double a = angle * Math.PI / 180;
            // Reduces the angle below 2PI and moves negative angles into 0..2PI, so the quadrant
            // tests below apply.
            double rotAngle = a % (2 * Math.PI);
            while (rotAngle < 0)
                rotAngle += 2 * Math.PI;

            double x;
            double y;
            double bottomX;
            double rightY;
            double leftY;
            double topX;

            // Both branches give a box of |cos|*w + |sin|*h by |sin|*w + |cos|*h; they differ in
            // which edge offset each term names, and the corner points below rely on that.
            if ((rotAngle >= 0 && rotAngle < Math.PI / 2) || (rotAngle >= Math.PI && rotAngle < 3 * Math.PI / 2))
            {
                bottomX = Math.Abs(Math.Cos(rotAngle)) * w;
                rightY = Math.Abs(Math.Sin(rotAngle)) * w;
                leftY = Math.Abs(Math.Cos(rotAngle)) * h;
                topX = Math.Abs(Math.Sin(rotAngle)) * h;
            }
            else
            {
                bottomX = Math.Abs(Math.Sin(rotAngle)) * h;
                rightY = Math.Abs(Math.Cos(rotAngle)) * h;
                leftY = Math.Abs(Math.Sin(rotAngle)) * w;
                topX = Math.Abs(Math.Cos(rotAngle)) * w;
            }
            x = bottomX + topX;
            y = leftY + rightY;

            int dstWidth = (int)Math.Ceiling(x);
            int dstHeight = (int)Math.Ceiling(y);
            Bitmap dstBitmap = new Bitmap(dstWidth, dstHeight);
            using (Graphics graphics = Graphics.FromImage(dstBitmap))
            {
                Point[] transPoints;

                // DrawImage with three points maps the source's upper-left, upper-right and
                // lower-left corners to them. At 0 degrees they are (0, 0), (w, 0) and (0, h),
                // which gives an unrotated copy, and each quadrant puts the upper-left corner on a
                // different side of the box.
                if (rotAngle >= 0 && rotAngle < Math.PI / 2)
                {
                    transPoints = new Point[] {new Point((int)topX, 0),
                                                 new Point(dstWidth, (int)rightY),
                                                 new Point(0, (int)leftY)};
                }
                else if (rotAngle >= Math.PI / 2 && rotAngle < Math.PI)
                {
                    transPoints = new Point[] {new Point(dstWidth, (int)rightY),
                                                 new Point((int)bottomX, dstHeight),
                                                 new Point((int)topX, 0)};
                }
                else if (rotAngle >= Math.PI && rotAngle < 3 * Math.PI / 2)
                {
                    transPoints = new Point[] {new Point((int)bottomX, dstHeight),
                                                 new Point(0, (int)leftY),
                                                 new Point(dstWidth, (int)rightY)};
                }
                else
                {
                    transPoints = new Point[] {new Point(0, (int)leftY),
                                                 new Point((int)topX, 0),
                                                 new Point((int)bottomX, dstHeight)};
                }

                graphics.DrawImage(image, transPoints);
            }
            return dstBitmap;
        }

        public static Bitmap RotateImageSimplified(Image image, double angle)
        {
            if (image == null)
                return null;

            // The rotation centre, the middle of the source image.
            PointF offset = new PointF(image.Width / 2f, image.Height / 2f);

            // Matching the source resolution keeps DrawImage at a point from scaling the image by
            // its resolution, so it fills the new bitmap pixel for pixel.
            Bitmap b = new Bitmap(image.Width, image.Height);
            // libgdiplus gives bitmaps made in memory, and photos stored without one, a resolution
            // of 0, which SetResolution refuses; the new bitmap has that 0 already.
            if (image.HorizontalResolution > 0 && image.VerticalResolution > 0)
                b.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            Graphics g = Graphics.FromImage(b);

            //The rotation will occurs at a point whose coordinates which are passed as argument.
            g.TranslateTransform(offset.X, offset.Y);
            g.RotateTransform((float)angle);
            g.TranslateTransform(-offset.X, -offset.Y);
            // Corners rotated outside the same-size bitmap are clipped, and uncovered areas keep
            // the new bitmap's transparent start.
            g.DrawImage(image, new PointF(0, 0));
            g.Dispose();

            return b;
        }
    }
}
