using System.Windows.Forms;

namespace Mars.inPhoto.ImageProcessing.Tabs
{
    /// <summary>
    /// Таб обработки
    /// </summary>
    internal interface IImageProcessingTab
    {
        /// <summary>
        /// Заголовок вкладки
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Область изображения
        /// </summary>
        Control ImageControl { get; }

        /// <summary>
        /// Контрол параметров
        /// </summary>
        Control ParamsControl { get; }

        /// <summary>
        /// Вкладка активирована.
        /// </summary>
        void Activated();
    }
}
