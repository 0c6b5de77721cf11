using System;
using System.Drawing;
using System.Drawing.Imaging;
using Mars.inPhoto.ImageProcessing;

namespace ProcessPhoto
{
    /// <summary>
    /// Does the host program's part: hands a photo to the image-processing module, saves the image
    /// that comes back and carries the photo's metadata over to it.
    /// </summary>
    internal static class Program
    {
        private const string Usage =
            "usage: ProcessPhoto configure | ProcessPhoto <Manual|Auto|SemiAuto|SemiAutoStrict> <input> <output> [locked]";

        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length == 1 && args[0] == "configure")
            {
                ImageProcessor.Configure();
                return 0;
            }

            if (args.Length < 3 || args.Length > 4 || (args.Length == 4 && args[3] != "locked") ||
                !Enum.TryParse(args[0], out ImageProcessorMode mode) || mode == ImageProcessorMode.Configuration)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            var input = args[1];
            var output = args[2];
            ImageProcessorResult result;
            if (args.Length == 4)
            {
                using var bitmap = new Bitmap(input);
                result = ImageProcessor.ProcessImage(bitmap, mode, true);
            }
            else
            {
                result = ImageProcessor.ProcessImage(input, mode);
            }

            Console.WriteLine("Outcome: {0}", result.Outcome);
            if (result.Image == null || result.Outcome == ImageProcessingOutcome.Skip ||
                result.Outcome == ImageProcessingOutcome.Cancel)
            {
                return 0;
            }
            Console.WriteLine("Size: {0} x {1}, DPI: {2}, OverwriteDPI: {3}",
                              result.Image.Width, result.Image.Height, result.DPI, result.OverwriteDPI);

            var format = output.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? ImageFormat.Png : ImageFormat.Jpeg;
            result.Image.Save(output, format);

            var tags = new ExifTagsContainer();
            tags.LoadTags(input);
            if (result.OverwriteDPI)
            {
                tags.Merge(Exif.CreateResolutionTags(result.DPI));
            }
            tags.RestoreTags(output);
            return 0;
        }
    }
}
