// Stand-in for Emgu CV (not served here): load order of the native libraries under Mono.
using System.Drawing;

namespace Emgu.CV
{
    /// <summary>
    /// libOpenCvSharpExtern exports the libjpeg, libpng and libtiff it is built with, and Mono loads
    /// native libraries into the global scope, so whichever of it and libgdiplus comes first answers
    /// GDI+'s codec calls (a JPEG then fails: "Wrong JPEG library version"). A first bitmap brings
    /// libgdiplus and its own libraries in before OpenCV.
    /// </summary>
    internal static class GdiPlusFirst
    {
        internal static void Load()
        {
            using (new Bitmap(1, 1))
            {
            }
        }
    }
}
