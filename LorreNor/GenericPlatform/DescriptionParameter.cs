namespace LorreNor.GenericPlatform
{
    /// <summary>Описывает строковый параметр "Description" команды <c>ExitCommand</c>.</summary>
    public sealed class DescriptionParameter : GenericCommandParameter<string>
    {
        #region .ctor

        /// <summary>Создает объект параметра с указанным уникальным именем.</summary>
        /// <param name="name">Уникальное имя параметра.</param>
        /// <exception cref="System.ArgumentException"><paramref name="name" /> равно <c>null</c> или является пустой строкой или <paramref name="name" /> состоит из пробелов.</exception>
        public DescriptionParameter(string name)
            : base(name)
        {
        }

        #endregion
    }
}
