/*
 * A size mode that takes the result's width and height in whole pixels and gives the frame
 * position whole-pixel precision as well.
 */
using Mars.inPhoto.ImageProcessing.Processing;

namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    /// <summary>
    /// Width and height in pixels.
    /// </summary>
    internal class PixelSizeMode : SizeMode
    {
        public PixelSizeMode(IImageProcessingParameters parameters) : base(parameters)
        {
            Caption = "Use size in pixels";
            // With precision 0 for both size and frame position, every value is shown and entered
            // as an integer.
            Unit = new SizeUnit.Pixels();
            ImageSizePrecision = 0;
            HintPositionPrecision = 0;
        }

        protected override IImageSizeControl CreateControl()
        {
            return CreateSizeControl();
        }
    }
}
