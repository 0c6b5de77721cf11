/*
 * Places the crop frame on the working image. Its center is chosen so the head lands at the center
 * of the hint rectangle in the output, and its size is the output pixel size divided by zoom. Run
 * does both steps in that order, because the size step reads the center. Update, and changes to
 * center, zoom or rotation, only recompute the frame around the current center; those events also
 * notify through OnParametersChanged.
 */
using System.Drawing;

namespace Mars.inPhoto.ImageProcessing.Processing
{
    internal class PositionFilter : FilterBase
    {
        public override void Initialize(IImageProcessingParameters parameters)
        {
            base.Initialize(parameters);

            parameters.CenterChanged += UpdateImage;
            parameters.ZoomChanged += UpdateImage;
            parameters.RotationAngleChanged += UpdateImage;
        }

        private void UpdateImage()
        {
            UpdateSourceFrame();
            OnParametersChanged();
        }

        public override void Update()
        {
            UpdateSourceFrame();
        }

        public override void Run()
        {
            ProcessImage();
        }


        private void ProcessImage()
        {
            CalculateSourceFrameCenter();
            UpdateSourceFrame();
        }


        internal void CalculateSourceFrameCenter()
        {
            var headCenter = Common.Tools.DrawingUtils.Center(parameters.HeadRectangle);
            var hintCenter = Common.Tools.DrawingUtils.Center(GetHintsRectanglePixels());
            var resultImageSizeCenter = Common.Tools.DrawingUtils.Center(new Rectangle(Point.Empty, parameters.ResultSizePixels));

            // This is the offset of the hint center from the output center, converted to source
            // pixels by dividing by zoom. For example, hint center (300,240), output center
            // (300,400) and zoom 2 give (0,-80).
            var headCenterDeviationFromFrameCenterX = (hintCenter.X - resultImageSizeCenter.X) / parameters.ImageZoom;
            var headCenterDeviationFromFrameCenterY = (hintCenter.Y - resultImageSizeCenter.Y) / parameters.ImageZoom;

            // Shifting the head center back by that offset puts the head under the hint. Head
            // center (500,600) gives frame center (500,680). The int cast truncates toward zero.
            int sourceFrameCenterX = (int)(headCenter.X - headCenterDeviationFromFrameCenterX);
            int sourceFrameCenterY = (int)(headCenter.Y - headCenterDeviationFromFrameCenterY);

            parameters.FrameCenterX = sourceFrameCenterX;
            parameters.FrameCenterY = sourceFrameCenterY;
        }

        private RectangleF GetHintsRectanglePixels()
        {
            var left = parameters.ResultSizePixels.Width * parameters.HintsRectanglePercents.Left / 100;
            var top = parameters.ResultSizePixels.Height * parameters.HintsRectanglePercents.Top / 100;
            var width = parameters.ResultSizePixels.Width * parameters.HintsRectanglePercents.Width / 100;
            var height = parameters.ResultSizePixels.Height * parameters.HintsRectanglePercents.Height / 100;

            return new RectangleF(left, top, width, height);
        }

        private void UpdateSourceFrame()
        {
            CalculateSourceFrame();
        }

        internal void CalculateSourceFrame()
        {
            // A higher zoom gives a smaller source frame. Continuing the example, a 600x800 output
            // at zoom 2 gives 300x400, so the frame becomes (350,480,300,400).
            var w = parameters.ResultSizePixels.Width / parameters.ImageZoom;
            var h = parameters.ResultSizePixels.Height / parameters.ImageZoom;

            var x = parameters.FrameCenterX - w / 2;
            var y = parameters.FrameCenterY - h / 2;

            parameters.SourceFrame = new Rectangle((int)System.Math.Round(x), (int)System.Math.Round(y), (int)System.Math.Round(w), (int)System.Math.Round(h));
        }
    }
}
