using System;

namespace Mars.inPhoto.ImageProcessing.Processing
{
    /// <summary>
    /// Интерфейс, по которому идет общение моделисутствующих частей системы обработки изображения и основного класса, формирующего обработанное изображение.
    /// </summary>
    internal interface IFilter
    {
        /// <summary>
        /// Инициализирует набор параметров.
        /// </summary>
        void Initialize(IImageProcessingParameters parameters);

        /// <summary>
        /// Вызов метода инициирует обработку изображения. Напрямую вызывает Update()
        /// </summary>
        void Run();

        /// <summary>
        /// Событие, что какой-либо из дочерних параметров изменился.
        /// </summary>
        event System.Action ParametersChanged;
        
        /// <summary>
        /// Инициализирует процесс обработки без обновления хинтрэктов.
        /// </summary>
        void Update();

        /// <summary>
        /// Требует перезапуск алгоритма обработки.
        /// </summary>
        event Action<bool> Restart;
    }
}
