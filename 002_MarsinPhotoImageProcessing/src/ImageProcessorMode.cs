namespace Mars.inPhoto.ImageProcessing
{
    /// <summary>
    /// Режим обработки картинки.
    /// </summary>
    public enum ImageProcessorMode
    {
        /// <summary>
        /// Ручная обработка.
        /// </summary>
        Manual,

        /// <summary>
        /// Автоматическая обработка
        /// </summary>
        Auto,

        /// <summary>
        /// Полуавтоматическая обработка.
        /// Надо передавать номер анфас фотографии.
        /// </summary>
        SemiAuto,

        /// <summary>
        /// Режим задания конфигурации обработки для полуавтоматического режима.
        /// </summary>
        Configuration,

        /// <summary>
        /// Строгий полуавтоматический режим. 
        /// Определяет открыта в текущий момент форма или закрыта.
        /// </summary>
        SemiAutoStrict
    }

}
