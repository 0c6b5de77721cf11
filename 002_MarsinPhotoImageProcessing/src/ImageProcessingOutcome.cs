namespace Mars.inPhoto.ImageProcessing
{
    /// <summary>
    /// Заначение, которое возвращает форма ImageProcessing.
    /// </summary>
    public enum ImageProcessingOutcome
    {
        /// <summary>
        /// Сохранить изменения
        /// </summary>
        Save,

        /// <summary>
        /// Пропустить изменение
        /// </summary>
        Skip,

        /// <summary>
        /// Отменить изменения
        /// </summary>
        Cancel,

        /// <summary>
        /// Лицо не найдено на фотографии
        /// </summary>
        FaceNotFound,

        /// <summary>
        /// Размер не подходит
        /// </summary>
        FrameNotFit,

        /// <summary>
        /// Закрыть приложение
        /// </summary>
        CloseApp,
    }
}
