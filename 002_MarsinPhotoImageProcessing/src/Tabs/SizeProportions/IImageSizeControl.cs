using System.Drawing;

namespace Mars.inPhoto.ImageProcessing.Tabs.SizeProportions
{
    /// <summary>
    /// Интерфейс позволяет запрашивать и устанавливать размер изображения в формате Single в миллиметрах.
    /// Для работы с неквадратными пикселями.
    /// </summary>
    internal interface IImageSizeControl
    {
        /// <summary>
        /// Width and height are kept separately, so a non-square pixel can be described.
        /// </summary>
        SizeF ImageSize { get; set; }
    }
}
