// Stand-in for Emgu CV (not served here): the colour types and structures the module uses.
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// A colour type of Image: how many channels a pixel has.
    /// </summary>
    public interface IColor
    {
        int NumberOfChannels { get; }
    }
}

namespace Emgu.CV.Structure
{
    /// <summary>
    /// Blue, green, red: three channels.
    /// </summary>
    public struct Bgr : IColor
    {
        public int NumberOfChannels => 3;
    }

    /// <summary>
    /// One grey channel.
    /// </summary>
    public struct Gray : IColor
    {
        public int NumberOfChannels => 1;
    }

    public struct CircleF
    {
        public CircleF(PointF center, float radius)
        {
            Center = center;
            Radius = radius;
        }

        public PointF Center { get; set; }

        public float Radius { get; set; }
    }

    /// <summary>
    /// One object found by a cascade.
    /// </summary>
    public struct MCvAvgComp
    {
        public Rectangle rect;
    }
}

namespace Emgu.CV.CvEnum
{
    /// <summary>
    /// Values as OpenCV's own flags, so they are handed on unchanged.
    /// </summary>
    public enum HAAR_DETECTION_TYPE
    {
        DO_CANNY_PRUNING = 1
    }

    public enum INTER
    {
        CV_INTER_LINEAR = 1
    }
}
