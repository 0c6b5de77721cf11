using System;
using System.Drawing;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Mars.Common.Tools;

namespace Mars.inPhoto.ImageProcessing
{
    /// <summary>
    /// Scales an image to fit the given bounds, keeping its aspect ratio.
    /// </summary>
    class ImageResizer
    {
        /// <summary>
        /// resize the image to given bounds while preserving aspect ratio
        /// </summary>
        /// <param name="image">the image to be resized</param>
        /// <param name="bounds">maximim bounds the image should fit</param>
        /// <returns>resized image</returns>
        public Image<Bgr, byte> Resize(Image<Bgr, byte> image, Size bounds)
        {
            var size = CalcResultSize(image.Size, bounds);
            return image.Resize(size.Width, size.Height, INTER.CV_INTER_LINEAR);
        }

        /// <summary>
        /// calculates best resized image size
        /// </summary>
        /// <param name="imageSize">image size</param>
        /// <param name="bounds">maximim image bounds</param>
        /// <returns>size the image will be resized to</returns>
        private static Size CalcResultSize(Size imageSize, Size bounds)
        {
            // Example: 400x300 image in 200x200 bounds gives aspect 1.333, so the candidates are
            // 200x150 and 267x200.
            var aspect = (double)imageSize.Width / imageSize.Height;
            var optimalSize = new Size(bounds.Width, (int)Math.Round(bounds.Width / aspect));
            var invalidSize = new Size((int)Math.Round(bounds.Height * aspect), bounds.Height);
            var candidate = ResizingUtils.FillsIn(optimalSize, bounds) ? optimalSize : invalidSize;

            // fix for item 10424
            if (candidate.Width == bounds.Width && candidate.Height + 1 == bounds.Height)
                candidate.Height = bounds.Height;
            // Both checks snap a side that rounding left one pixel short of the bound, e.g.
            // 200x199 in 200x200 becomes 200x200.
            if (candidate.Width + 1 == bounds.Width && candidate.Height == bounds.Height)
                candidate.Width = bounds.Width;

            // avoid wrong PictureBox and Matrix sizes
            candidate.Width = Math.Max(5, candidate.Width);
            candidate.Height = Math.Max(5, candidate.Height);

            // Because of the 5-pixel floor, the result exceeds bounds narrower or shorter than 5.
            return candidate;
        }
    }
}
