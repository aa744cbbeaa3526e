namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Модификация заголовка главного окна во время выполнения модуля. Поле Item содержит пути для формата Binding(Path).
    /// </summary>
    public sealed class ApplicationWindowTitleFragment
    {
        /// <summary> 
        /// Идентификатор, по которому можно убрать фрагмент
        /// </summary>
        public int Id { get; set; }

        /// <summary> 
        /// Контекст фрагмента
        /// </summary>
        public string Context { get; set; }

        /// <summary> 
        /// Фрагмент заголовка
        /// </summary>
        public string Item { get; set; }

        /// <summary> 
        /// Формат
        /// </summary>
        public string Format { get; set; }
    }
}
