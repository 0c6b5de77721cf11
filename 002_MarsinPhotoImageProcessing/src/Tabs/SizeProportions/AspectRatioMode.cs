using Mars.inPhoto.ImageProcessing.Processing;

namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    /// <summary>
    /// Width and height as a ratio; the result is as large as the head at its own scale needs.
    /// </summary>
    internal class AspectRatioMode : SizeMode
    {
        public AspectRatioMode(IImageProcessingParameters parameters) : base(parameters)
        {
            Caption = "Keep aspect ratio";
            Unit = new SizeUnit.Percents();
            ImageSizePrecision = 0;
            HintPositionPrecision = 1;
        }

        protected override IImageSizeControl CreateControl()
        {
            return CreateSizeControl();
        }
    }
}
