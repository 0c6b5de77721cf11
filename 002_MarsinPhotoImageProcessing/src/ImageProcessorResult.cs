namespace Mars.inPhoto.ImageProcessing
{
    using System.Drawing;

    /// <summary>
    /// a result from image processor
    /// </summary>
    public class ImageProcessorResult
    {
        /// <summary>
        /// the result of execution
        /// </summary>
        public ImageProcessingOutcome Outcome { get; set; }

        /// <summary>
        /// the generated image, when all steps were completed successfully
        /// </summary>
        public Image Image { get; set; }

        /// <summary>
        /// the image DPI, if the custom setting is enabled
        /// </summary>
        public int DPI { get; set; }

        /// <summary>
        /// indicates if the orignal file DPI should be overwritten with custom DPI value
        /// </summary>
        public bool OverwriteDPI { get; set; }
    }
}
