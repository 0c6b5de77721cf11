// Stand-in for Emgu CV (not served here): the cascade, kernel, matrix and the two CvInvoke calls
// the module makes, handed on to OpenCvSharp4. Where Emgu passes native pointers, the OpenCvSharp
// Mat stands in.
using System.Drawing;
using System.Linq;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using OpenCvSharp;

namespace Emgu.CV
{
    public class HaarCascade
    {
        private readonly CascadeClassifier classifier;

        /// <summary>
        /// Loads the cascade from the file at once, so the file may go afterwards.
        /// </summary>
        public HaarCascade(string fileName)
        {
            NativeLibraries.Prepare();
            classifier = new CascadeClassifier(fileName);
        }

        public MCvAvgComp[] Detect(Image<Gray, byte> image, double scaleFactor, int minNeighbors, HAAR_DETECTION_TYPE flag,
                                   System.Drawing.Size minSize)
        {
            using var mat = image.AsMat();
            return classifier.DetectMultiScale(mat, scaleFactor, minNeighbors, (HaarDetectionTypes)flag,
                                               new OpenCvSharp.Size(minSize.Width, minSize.Height))
                             .Select(r => new MCvAvgComp { rect = new Rectangle(r.X, r.Y, r.Width, r.Height) })
                             .ToArray();
        }
    }

    public class ConvolutionKernelF
    {
        public ConvolutionKernelF(float[,] kernel, System.Drawing.Point center)
        {
            NativeLibraries.Prepare();
            Ptr = Mat.FromPixelData(kernel.GetLength(0), kernel.GetLength(1), MatType.CV_32FC1, kernel);
            Center = center;
        }

        public Mat Ptr { get; }

        public System.Drawing.Point Center { get; }
    }

    public class Matrix<TDepth> : System.IDisposable
    {
        /// <summary>
        /// One row holding the values, e.g. a 256-entry lookup table.
        /// </summary>
        public Matrix(TDepth[] data)
        {
            NativeLibraries.Prepare();
            Ptr = Mat.FromPixelData(1, data.Length, MatType.CV_8UC1, data);
        }

        public Mat Ptr { get; }

        public void Dispose()
        {
            Ptr.Dispose();
        }
    }

    public static class CvInvoke
    {
        public static void cvFilter2D<TColor>(Image<TColor, byte> src, Image<TColor, byte> dst, Mat kernel,
                                              System.Drawing.Point anchor)
            where TColor : struct, IColor
        {
            using var source = src.AsMat();
            using var target = dst.AsMat();
            Cv2.Filter2D(source, target, -1, kernel, new OpenCvSharp.Point(anchor.X, anchor.Y));
        }

        public static void cvLUT<TColor>(Image<TColor, byte> src, Image<TColor, byte> dst, Matrix<byte> lut)
            where TColor : struct, IColor
        {
            using var source = src.AsMat();
            using var target = dst.AsMat();
            Cv2.LUT(source, lut.Ptr, target);
        }
    }
}
