namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Заголовок главного окна. Поле ApplicationName содержит заголовок главного окна для формата Binding(Path).
    /// </summary>
    public sealed class ApplicationWindowTitleInfo
    {
        /// <summary>
        /// Инициализация нового экземпляра класса <see cref="ApplicationWindowTitleInfo"/>.
        /// </summary>
        /// <param name="applicationName">Заголовок главного окна приложения для формата Binding(Path).</param>
        public ApplicationWindowTitleInfo(string applicationName)
        {
            // The value is stored as given; null is not rejected.
            ApplicationName = applicationName;
        }

        /// <summary>
        /// Заголовок главного окна.
        /// </summary>
        public string ApplicationName { get; private set; }
    }
}
