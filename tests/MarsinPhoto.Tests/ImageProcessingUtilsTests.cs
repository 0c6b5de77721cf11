/*
 * Checks ImageProcessingUtils' rotation helpers: turning points and bitmaps by degrees, and
 * measuring the signed angle that two points sweep about a centre. The expected values come from
 * small shapes whose answers can be worked out by hand.
 */
using System.Drawing;
using Mars.inPhoto.ImageProcessing;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class ImageProcessingUtilsTests
    {
        [Fact]
        public void Rotate_TurnsPointsAndImagesByDegrees()
        {
            // With y pointing down, a 90-degree turn takes (1, 0) to (0, 1), which is clockwise on
            // screen.
            Assert.Equal(new Point(0, 1), ImageProcessingUtils.Rotate(new Point(1, 0), 90));
            var turned = ImageProcessingUtils.Rotate(new PointF(2, 0), 180);
            Assert.Equal(-2, turned.X, 4);
            Assert.Equal(0, turned.Y, 4);

            using var image = new Bitmap(100, 50);
            using var rotated = ImageProcessingUtils.RotateImage(image, 45);
            // The turned box of 100 x 50 at 45 degrees spans 100 cos 45 + 50 sin 45 = 106.1 each
            // way, and the size comes back as 107.
            Assert.Equal(new Size(107, 107), rotated.Size);
            // The simplified rotation keeps the source size instead of growing to the turned
            // bounds.
            using var simplified = ImageProcessingUtils.RotateImageSimplified(image, 30);
            Assert.Equal(image.Size, simplified.Size);

            // A whole turn more gives the same image: the marked left end on top.
            using (var graphics = Graphics.FromImage(image)) graphics.FillRectangle(Brushes.Red, 0, 0, 30, 50);
            using var quarter = ImageProcessingUtils.RotateImage(image, 90);
            using var turnAndQuarter = ImageProcessingUtils.RotateImage(image, 450);
            Assert.Equal(quarter.Size, turnAndQuarter.Size);
            // After a quarter turn the 30 px red strip at the left end lies across the top, so
            // pixel (25, 5) is red for 90 and for 450 alike.
            Assert.Equal(Color.Red.ToArgb(), quarter.GetPixel(25, 5).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), turnAndQuarter.GetPixel(25, 5).ToArgb());
        }

        [Fact]
        public void CalculateRotationAngle_IsTheSignedAngleSweptAboutTheCentre()
        {
            var center = new Point(100, 100);

            // From (100, 100) toward (200, 100) is 45 degrees from the direction toward (200,
            // 200). Swapping the two points flips the sign.
            Assert.Equal(45, ImageProcessingUtils.CalculateRotationAngle(new Point(200, 200), new Point(200, 100), center), 6);
            Assert.Equal(-45, ImageProcessingUtils.CalculateRotationAngle(new Point(200, 100), new Point(200, 200), center), 6);
            Assert.Equal(0, ImageProcessingUtils.CalculateRotationAngle(new Point(100, 200), new Point(200, 100), center));
        }
    }
}
