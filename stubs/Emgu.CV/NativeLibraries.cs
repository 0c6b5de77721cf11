// Stand-in for Emgu CV (not served here): how OpenCV's native library shares a Mono process with
// libgdiplus and Windows Forms.
using System;
using System.Drawing;

namespace Emgu.CV
{
    internal static class NativeLibraries
    {
        /// <summary>
        /// Runs before the first OpenCV call. libOpenCvSharpExtern exports the libjpeg, libpng and
        /// libtiff it is built with, and Mono loads native libraries into the global scope, so the
        /// first of it and libgdiplus answers GDI+'s codec calls ("Wrong JPEG library version"): a
        /// first bitmap brings libgdiplus in before it. It also needs GTK+ 3, while Mono's Windows
        /// Forms reads its colours through GTK+ 2 unless the desktop is KDE, and the two GTK+ cannot
        /// share a process.
        /// </summary>
        internal static void Prepare()
        {
            Environment.SetEnvironmentVariable("DESKTOP_SESSION", "KDE");
            using (new Bitmap(1, 1))
            {
            }
        }
    }
}
