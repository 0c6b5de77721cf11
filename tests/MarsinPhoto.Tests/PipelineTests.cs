/*
 * Runs the processing filters alone or chained in a Pipeline over ImageProcessingParameters, and
 * checks the resulting pixels, zoom and source frame. After the first Run, the On…Changed methods
 * on the parameters rerun the work for a changed value. The expected numbers in the comments are
 * traced by hand from small inputs.
 */
using System.Drawing;
using Mars.inPhoto.ImageProcessing.Processing;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class PipelineTests
    {
        /// <summary>
        /// Each call loads a fresh copy of the portrait and gives pixel units, a 200 x 250 result
        /// and a guide frame. Gamma is 1 so that the correction step starts with no gamma change.
        /// </summary>
        private static ImageProcessingParameters Parameters()
        {
            return new ImageProcessingParameters
            {
                SourceImage = new Bitmap(TestSupport.Portrait),
                HeadRectangle = new Rectangle(40, 40, 140, 180),
                ImageSizeUnits = new SizeUnit.Pixels(),
                ResultImageSize = new SizeF(200, 250),
                HintRectLeft = 40,
                HintRectTop = 30,
                HintRectWidth = 120,
                HintRectHeight = 180,
                Gamma = 1
            };
        }

        [LinuxX64Fact]
        public void CorrectionApplied_TwiceGivesTheSameImageAsOnce()
        {
            var parameters = Parameters();
            // Filters run in the order they are added: correction, then size, then position.
            var pipeline = new Pipeline(parameters);
            pipeline.AddFilter(new ImageCorrectionFilter());
            pipeline.AddFilter(new SizeProportionsFilter());
            pipeline.AddFilter(new PositionFilter());
            pipeline.Run();
            // (100, 125) is the centre of the 200 x 250 result.
            var before = ((Bitmap)parameters.ResultingImage).GetPixel(100, 125);

            parameters.Brightness = 40;
            parameters.OnImageCorrectionChanged();
            var once = ((Bitmap)parameters.ResultingImage).GetPixel(100, 125);
            // Raising the same change again must give the same pixel. This shows that the
            // correction is applied to the source each time and not on top of the last result.
            parameters.OnImageCorrectionChanged();
            var twice = ((Bitmap)parameters.ResultingImage).GetPixel(100, 125);

            Assert.True(once.R > before.R && once.G > before.G, before + " -> " + once);
            Assert.Equal(once, twice);
            Assert.Equal(new Size(200, 250), parameters.ResultingImage.Size);
        }

        [LinuxX64Fact]
        public void ImageCorrection_SharpensAndMapsPixelsAsItsNumbersSay()
        {
            // 1.48 x 100 - 8 x 0.06 x 50 in the middle, 1.48 x 50 - 0.06 x (7 x 50 + 100) beside it
            var sharpened = Corrected(p => p.Sharpness = 1);
            Assert.Equal(124, sharpened.GetPixel(2, 2).G);
            Assert.Equal(47, sharpened.GetPixel(1, 2).G);
            // 255 x (100 / 255) ^ (1 / 2) + 0.5
            Assert.Equal(160, Corrected(p => p.Gamma = 2).GetPixel(2, 2).G);
            // 256 / 255 x (100 + 20)
            Assert.Equal(120, Corrected(p => p.Brightness = 20).GetPixel(2, 2).G);
            // 255 / 128 x (100 - 63.5)
            Assert.Equal(73, Corrected(p => p.Contrast = 50).GetPixel(2, 2).G);
        }

        private static Bitmap Corrected(System.Action<ImageProcessingParameters> set)
        {
            // A flat grey of 50 with one pixel of 100 in the middle lets each correction be read
            // at (2, 2) and at its neighbour (1, 2).
            var source = new Bitmap(5, 5);
            using (var graphics = Graphics.FromImage(source)) graphics.Clear(Color.FromArgb(50, 50, 50));
            source.SetPixel(2, 2, Color.FromArgb(100, 100, 100));
            var parameters = new ImageProcessingParameters { SourceImage = source, Gamma = 1 };
            set(parameters);
            // The working image must exist before the filter is initialized, because the filter's
            // result is read back from WorkingImage.
            parameters.InitWorkingImage();
            var filter = new ImageCorrectionFilter();
            filter.Initialize(parameters);
            filter.Run();
            return (Bitmap)parameters.WorkingImage;
        }

        [Fact]
        public void PositionFilter_PlacesTheHeadCentreOnTheGuideFrameCentre()
        {
            // Result 400 x 500, guide frame centre (200, 150), zoom 2, head centre (600, 400).
            var parameters = new ImageProcessingParameters
            {
                ResultSizePixels = new Size(400, 500),
                HintsRectanglePercents = new RectangleF(25, 20, 50, 20),
                ImageZoom = 2,
                HeadRectangle = new Rectangle(550, 350, 100, 100)
            };
            var filter = new PositionFilter();
            filter.Initialize(parameters);

            filter.Run();

            // The guide frame (25, 20, 50, 20) percent of 400 x 500 has its centre at (200, 150).
            // The source frame is 400 / 2 x 500 / 2 = 200 x 250, so its centre sits (125 - 150) /
            // 2 = -12.5 lower than the head in x… no shift in x, and Y = 400 + (250 - 150) / 2 =
            // 450.
            Assert.Equal(600, parameters.FrameCenterX);
            Assert.Equal(450, parameters.FrameCenterY);
            // The 200 x 250 frame around (600, 450) starts at 600 - 100 = 500 and 450 - 125 = 325.
            Assert.Equal(new Rectangle(500, 325, 200, 250), parameters.SourceFrame);
        }

        [Fact]
        public void SizeChange_PlacesTheFrameAgainAroundTheHead()
        {
            var parameters = Parameters();
            var pipeline = new Pipeline(parameters);
            pipeline.AddFilter(new SizeProportionsFilter());
            pipeline.AddFilter(new PositionFilter());
            pipeline.Run();
            // The centre is moved by hand and the dependent steps are rerun through
            // OnCenterChanged.
            parameters.FrameCenterX += 30;
            parameters.OnCenterChanged();

            parameters.ResultImageSize = new SizeF(300, 375);
            // The size change reruns the size and position steps from the head.
            parameters.OnResultSizeChanged();

            Assert.Equal(new Size(300, 375), parameters.ResultingImage.Size);
            // Zoom 180 / 180, head centre (110, 130), guide frame centre (100, 120) of (150, 187.5):
            // frame centre (160, 197), not the moved one.
            Assert.Equal(1, parameters.ImageZoom);
            Assert.Equal(new Rectangle(10, 10, 300, 375), parameters.SourceFrame);
        }
    }
}
