namespace LorreNor.Glossary
{
    /// <summary>
    /// Ссылка на статью веб-глоссария, найденную для узла дерева задач.
    /// </summary>
    public sealed class GlossaryUrl
    {
        /// <summary>
        /// Заголовок статьи.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Адрес статьи.
        /// </summary>
        public string Url { get; set; }
    }
}
