namespace Mars.inPhoto.ImageProcessing
{
    using Mars.Common.Profiles;

    /// <summary>
    /// overrides default settings provider to customize setting file name
    /// </summary>
    internal class ImageProcessingSettingsProvider : CoreSettingsProvider
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ImageProcessingSettingsProvider()
            : base(ImageProcessingModuleAppSettings.ImageProcessingModuleId) { }
    }
}
