namespace Mars.inPhoto.ImageProcessing.Processing
{
    /// <summary>
    /// Turns the result size and the guide frame, in the chosen units, into the result's pixel size,
    /// the zoom and the frame in percents.
    /// </summary>
    internal class SizeProportionsFilter : FilterBase
    {
        public override void Initialize(IImageProcessingParameters parameters)
        {
            base.Initialize(parameters);

            parameters.ResultSizeChanged += Recalculate;
            parameters.HintRectChanged += Recalculate;
            parameters.HeadRectangleChanged += Recalculate;
        }

        public override void Run()
        {
            parameters.ImageSizeUnits.CalculateHintsRectangle(parameters);
            Update();
        }

        public override void Update()
        {
            parameters.ImageSizeUnits.CalculateResultSize(parameters);
        }

        /// <summary>
        /// The frame is placed again around the head by the steps that follow.
        /// </summary>
        private void Recalculate()
        {
            Run();
            OnRestart(true);
        }
    }
}
