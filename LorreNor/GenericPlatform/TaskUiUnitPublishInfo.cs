namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Информация для создания группы задач типа  <see cref="GenericUserTaskNode"/>.
    /// </summary> 
    internal class TaskUiUnitPublishInfo
    {
        /// <summary>
        /// Человеческое представление узла.
        /// </summary>
        public string PublicName { get; set; }

        /// <summary>
        /// Описание константных входных параметров.
        /// </summary>
        public string InParameters { get; set; }

        /// <summary>
        /// Описание выходных параметров.
        /// </summary>
        public string OutParameters { get; set; }

        /// <summary>
        /// Параметр, обозначающий необходимость повторного запуска задачи после закрытия окна.
        /// </summary>
        public string WindowCloseParameter { get; set; }
    }
}
