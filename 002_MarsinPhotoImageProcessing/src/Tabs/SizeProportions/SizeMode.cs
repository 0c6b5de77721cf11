using Mars.inPhoto.ImageProcessing.Processing;

namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    /// <summary>
    /// A way of giving the result's size, with its unit and its control. ResultImageSize and the
    /// HintRect values are always in parameters.ImageSizeUnits: Deactivating leaves them in pixels
    /// and percents, and Activated takes them into the mode's unit.
    /// </summary>
    internal abstract class SizeMode
    {
        protected readonly IImageProcessingParameters parameters;
        private IImageSizeControl control;

        protected SizeMode(IImageProcessingParameters parameters)
        {
            this.parameters = parameters;
        }

        public string Caption { get; protected set; }

        public SizeUnit Unit { get; protected set; }

        public int ImageSizePrecision { get; protected set; }

        public int HintPositionPrecision { get; protected set; }

        public IImageSizeControl Control => control ??= CreateControl();

        public virtual bool HasUnit(string unitName)
        {
            return Unit.Name == unitName;
        }

        protected abstract IImageSizeControl CreateControl();

        /// <summary>
        /// suppressRefresh: the mode takes over from another mode or unit, whose Deactivating left
        /// the values in pixels and percents, so they are converted here and the result, whose pixel
        /// size stays, is not formed again. Without it (the first mode) the values are in this unit
        /// already. Either way the control shows them.
        /// </summary>
        public virtual void Activated(bool suppressRefresh)
        {
            if (suppressRefresh)
            {
                Unit.ConvertSizeFromPixels(parameters);
                Unit.ConvertHintsFromPercents(parameters);
            }
            parameters.ImageSizeUnits = Unit;
            Control.ImageSize = parameters.ResultImageSize;
        }

        public virtual void Deactivating()
        {
            Unit.ConvertHintsToPercents(parameters);
            Unit.ConvertSizeToPixels(parameters);
        }

        public void ConvertHintsToPercents()
        {
            Unit.ConvertHintsToPercents(parameters);
        }

        /// <summary>
        /// A width and height control whose edits become the result size.
        /// </summary>
        protected IImageSizeControl CreateSizeControl()
        {
            var imageSizeControl = new ImageSizeControl();
            imageSizeControl.SetPrecision(ImageSizePrecision);
            imageSizeControl.ImageSizeChanged += (s, e) =>
            {
                parameters.ResultImageSize = imageSizeControl.ImageSize;
                parameters.OnResultSizeChanged();
            };
            return imageSizeControl;
        }
    }
}
