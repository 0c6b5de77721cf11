using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Mars.inPhoto.ImageProcessing.Processing
{
    /// <summary>
    /// Runs the filters in order on the working image and forms the resulting image from the frame
    /// they place; a filter's changes form it again.
    /// </summary>
    internal class Pipeline
    {
        private readonly IImageProcessingParameters parameters;
        private readonly List<IFilter> filters = new List<IFilter>();

        public Pipeline(IImageProcessingParameters parameters)
        {
            this.parameters = parameters;
            // Subscribed before any filter, so the corrections start again from the source.
            parameters.ImageCorrectionChanged += ResetWorkingImage;
        }

        public void AddFilter(IFilter filter)
        {
            filters.Add(filter);
        }

        public void Run()
        {
            parameters.InitWorkingImage();
            for (var i = 0; i < filters.Count; i++)
            {
                var next = i + 1;
                filters[i].Initialize(parameters);
                filters[i].ParametersChanged += FormResult;
                filters[i].Restart += full => RunFrom(next, full);
            }
            RunFrom(0, true);
        }

        private void RunFrom(int index, bool full)
        {
            for (var i = index; i < filters.Count; i++)
            {
                if (full)
                    filters[i].Run();
                else
                    filters[i].Update();
            }
            FormResult();
        }

        private void ResetWorkingImage()
        {
            using var graphics = Graphics.FromImage(parameters.WorkingImage);
            graphics.CompositingMode = CompositingMode.SourceCopy;
            graphics.DrawImage(parameters.SourceImage, new Rectangle(Point.Empty, parameters.WorkingImage.Size));
        }

        /// <summary>
        /// The result shows the source frame turned by the rotation angle about its centre, scaled
        /// to the result's pixel size.
        /// </summary>
        private void FormResult()
        {
            var size = parameters.ResultSizePixels;
            var frame = parameters.SourceFrame;
            var result = new Bitmap(size.Width, size.Height);
            using (var graphics = Graphics.FromImage(result))
            {
                graphics.Clear(Color.White);
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.TranslateTransform(size.Width / 2f, size.Height / 2f);
                graphics.RotateTransform(parameters.RotationAngle);
                graphics.ScaleTransform(size.Width / (float)frame.Width, size.Height / (float)frame.Height);
                graphics.TranslateTransform(-(frame.X + frame.Width / 2f), -(frame.Y + frame.Height / 2f));
                graphics.DrawImage(parameters.WorkingImage, new Rectangle(Point.Empty, parameters.WorkingImage.Size));
            }
            if (parameters.DPI > 0)
            {
                result.SetResolution(parameters.DPI, parameters.DPI);
            }

            var previous = parameters.ResultingImage;
            parameters.ResultingImage = result;
            parameters.OnResultingImageChanged();
            // The listeners show the new image by now.
            previous?.Dispose();
        }
    }
}
