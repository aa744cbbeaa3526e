namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Информация о атрибуте.
    /// </summary>
    public sealed class AboutItemInfo
    {
        /// <summary> 
        /// Наименование описываемого объекта
        /// </summary>
        public string Name { get; set; }

        /// <summary> 
        /// Информация по объекту, полученная в результате запроса descr
        /// </summary>
        public string Info { get; set; }
    }
}
