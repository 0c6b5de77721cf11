/*
 * Holds the module's UI strings as fixed text and reads the embedded resource files on every
 * access. Each resource property opens a fresh manifest stream and turns it into a new byte array,
 * bitmap or XML string, so callers own what they get.
 */
using System.Drawing;
using System.IO;

namespace Mars.inPhoto.ImageProcessing.Properties
{
    /// <summary>
    /// The module's strings, and the files the project embeds: the placeholder images and the
    /// cascades of Debian's opencv-data.
    /// </summary>
    internal static class Resources
    {
        internal static string Menu_File => "File";

        internal static string FacePosition => "Face Position";

        internal static byte[] TestImage
        {
            get
            {
                using var stream = Open("TestImage.jpg");
                using var bytes = new MemoryStream();
                stream.CopyTo(bytes);
                return bytes.ToArray();
            }
        }

        /// <summary>
        /// The stream is not disposed here because a GDI+ Bitmap made from a stream needs that
        /// stream to stay open for the bitmap's whole life.
        /// </summary>
        internal static Image SizeNPosition => new Bitmap(Open("SizeNPosition.png"));

        internal static string haarcascade_frontalface_default => ReadText("haarcascade_frontalface_default.xml");

        /// <summary>
        /// The eye cascade.
        /// </summary>
        internal static string ojoD => ReadText("haarcascade_eye.xml");

        /// <summary>
        /// The name is looked up under the namespace of Resources, so "TestImage.jpg" resolves to
        /// "Mars.inPhoto.ImageProcessing.Properties.TestImage.jpg".
        /// </summary>
        private static Stream Open(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream(typeof(Resources), name);
        }

        private static string ReadText(string name)
        {
            using var reader = new StreamReader(Open(name));
            return reader.ReadToEnd();
        }
    }
}
