/*
 * Tests how the print-size, pixel-size and aspect-ratio modes convert one shared
 * ImageProcessingParameters object as the user switches between them. Each mode's Deactivating
 * must run before the next mode's Activated. The other tests check that a tab reports its first
 * activation only once and that the head-frame control clamps its width and height at its smallest
 * step.
 */
using System.Drawing;
using Mars.inPhoto.ImageProcessing.Processing;
using Mars.inPhoto.ImageProcessing.Tabs;
using Mars.inPhoto.ImageProcessing.Tabs.SizeProportions;
using Xunit;

namespace MarsinPhoto.Tests
{
    public class SizeModeTests
    {
        /// <summary>
        /// A 35 by 45 mm print at 300 DPI, with the head frame given in millimetres.
        /// </summary>
        private static ImageProcessingParameters PrintParameters()
        {
            var parameters = new ImageProcessingParameters
            {
                HeadRectangle = new Rectangle(0, 0, 100, 177),
                ImageSizeUnits = new SizeUnit.Millimeters(),
                ResultImageSize = new SizeF(35, 45),
                DPI = 300,
                HintRectLeft = 7,
                HintRectTop = 4,
                HintRectWidth = 21,
                HintRectHeight = 30
            };
            parameters.ImageSizeUnits.CalculateHintsRectangle(parameters);
            parameters.ImageSizeUnits.CalculateResultSize(parameters);
            return parameters;
        }

        [Fact]
        public void SwitchingModes_KeepsThePixelSizeAndTheFrame_AndPrintSizeTakesItsDpiBack()
        {
            var parameters = PrintParameters();
            var print = new PrintSizeMode(parameters);
            var pixels = new PixelSizeMode(parameters);
            var ratio = new AspectRatioMode(parameters);
            print.Activated(false);

            print.Deactivating();
            pixels.Activated(true);
            Assert.Equal(0, parameters.DPI);
            // 35 mm / 25.4 × 300 ≈ 413.4 and 45 mm gives ≈ 531.5, truncated to 413 × 531. The
            // frame follows the same conversion: left 7 mm ≈ 82.7, shown as 83, and height 30 mm ≈
            // 354.3, shown as 354.
            Assert.Equal(new SizeF(413, 531), parameters.ResultImageSize);
            Assert.Equal(83, parameters.HintRectLeft, 0);
            Assert.Equal(354, parameters.HintRectHeight, 0);

            pixels.Deactivating();
            ratio.Activated(true);
            // 413:531 share a factor of 59, giving 7:9. The frame height of 354 out of 531 is ≈
            // 0.667, which matches 66.7 per hundred.
            Assert.Equal(new SizeF(7, 9), parameters.ResultImageSize);
            Assert.Equal(66.7, parameters.HintRectHeight, 1);

            ratio.Deactivating();
            // Print mode gets back the 300 DPI, millimetre units, 35 × 45 size and 30 mm frame it
            // had before it was deactivated.
            print.Activated(true);
            Assert.Equal(300, parameters.DPI);
            Assert.Equal("Millimeters", parameters.ImageSizeUnits.Name);
            Assert.Equal(35, parameters.ResultImageSize.Width, 1);
            Assert.Equal(45, parameters.ResultImageSize.Height, 1);
            Assert.Equal(30, parameters.HintRectHeight, 1);
            // The mode's control must show the same height as the parameters.
            Assert.Equal(parameters.ResultImageSize.Height, print.Control.ImageSize.Height, 3);
        }

        [Fact]
        public void TabActivation_IsTheFirstOnlyOnce()
        {
            var tab = new CountingTab();

            tab.Activated();
            tab.Activated();

            // Two activations record "True False", so only the first one passes true.
            Assert.Equal("True False", tab.Seen);
        }

        private class CountingTab : ImageProcessingTabBase
        {
            public CountingTab() : base(new ImageProcessingParameters())
            {
            }

            public string Seen { get; private set; } = "";

            protected override void OnActivated(bool firstTime)
            {
                Seen = (Seen + " " + firstTime).Trim();
            }
        }

        [Fact]
        public void HeadFrame_TakesNoWidthOrHeightBelowItsSmallestStep()
        {
            var control = new HintRectControl();
            control.SetPrecision(1);

            // At precision 1 the smallest step is 0.1. The zero width and negative height are
            // raised to 0.1, while left and top stay as given.
            control.SetHintRectParams(new[] { 50f, 40f, 0f, -3f });

            Assert.Equal(new[] { 50f, 40f, 0.1f, 0.1f }, control.GetHintRectParams());
        }
    }
}
