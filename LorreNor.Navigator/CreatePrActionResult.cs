namespace LorreNor.Navigator
{
    /// <summary>
    /// Рeзультат создания выполняемого действия процесса обработки данных управляющего списка.
    /// </summary>
    public enum CreatePrActionResult
    {
        /// <summary>
        /// Выполняемое действие успешно создано
        /// </summary>
        Successed,
        /// <summary>
        /// Контроллер в данный момент выполняет другое выполняемое действие.
        /// </summary>
        ControllerIsBusy,
        /// <summary>
        /// Контекст выполнения находится в состоянии состоянии обработки (ConstructRequestSent)
        /// для которого не возможно создать выполняемое действие.
        /// </summary>
        ExecutionContextError,
        /// <summary>
        /// Не удалось создать выполняемое действие.
        /// </summary>
        CreatePrActionError,
        /// <summary>
        /// Тип контрола не поддерживает создание выполняемого действия.
        /// </summary>
        TemplateNotSupported
    }
}
