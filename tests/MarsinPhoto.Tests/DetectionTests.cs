/*
 * Runs the OpenCV-based face detection on the test portrait in three ways. FaceDetector works on a
 * bitmap, HeadEyes reads the image by path, and ImageProcessor works on a cropped copy whose head
 * lies close to the bottom edge.
 */
using System.Drawing;
using Mars.inPhoto.ImageProcessing;
using Mars.inPhoto.ImageProcessing.Detection;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class DetectionTests
    {
        [LinuxX64Fact]
        public void FaceDetector_FindsTheHeadAndTheEyesOnThePortrait_AndNothingOnABlankImage()
        {
            var detector = new FaceDetector();

            // Execute fills FaceFound, HeadRectangle and both eye circles on this detector. The
            // blank image below reuses the same detector and must clear FaceFound.
            detector.Execute(new Bitmap(TestSupport.Portrait));

            Assert.True(detector.FaceFound);
            var head = detector.HeadRectangle;
            // OpenCV's own box is near (57, 66, 96, 96); the refined head lies around it.
            Assert.True(head.Contains(new Rectangle(60, 70, 90, 90)), head.ToString());
            // Each eye circle is turned into its bounding rectangle and rounded, and it must lie
            // inside the head.
            Assert.True(head.Contains(Rectangle.Round(detector.Eye1.ToRectangle())));
            Assert.True(head.Contains(Rectangle.Round(detector.Eye2.ToRectangle())));
            Assert.NotEqual(detector.Eye1.Center, detector.Eye2.Center);

            using var blank = new Bitmap(220, 300);
            using (var graphics = Graphics.FromImage(blank)) graphics.Clear(Color.White);
            detector.Execute(blank);
            Assert.False(detector.FaceFound);
        }

        [LinuxX64Fact]
        public void HeadEyes_ReadsTheFile()
        {
            var head = new Rectangle();
            Emgu.CV.Structure.CircleF eye1 = new(), eye2 = new();

            // Results come back through the ref arguments, and the call returns true when a head
            // was found.
            Assert.True(new HeadEyes().GetCoordinates(TestSupport.Portrait, 21, ref head, ref eye1, ref eye2));
            Assert.True(head.Width > 90 && eye1.Radius > 0);
        }

        [LinuxX64Fact]
        public void FaceNearTheBottomEdge_IsProcessedAndGivesItsOutcome()
        {
            using var portrait = new Bitmap(TestSupport.Portrait);
            // Only the top 180 of the portrait's 300 rows are kept. The head then lies near the
            // new bottom edge, and the guide frame cannot be placed around it.
            using var cut = portrait.Clone(new Rectangle(0, 0, 220, 180), portrait.PixelFormat);

            var result = ImageProcessor.ProcessImage(cut, ImageProcessorMode.Auto, false);

            Assert.Equal(ImageProcessingOutcome.FrameNotFit, result.Outcome);
        }
    }
}
