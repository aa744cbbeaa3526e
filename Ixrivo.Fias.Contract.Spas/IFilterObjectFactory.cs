namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Фабрика для IFilterObject
    /// </summary>
    public interface IFilterObjectFactory
    {
        /// <summary>
        /// Создать фильтр
        /// </summary>
        /// <returns></returns>
        IFilterObject Create();
    }
}
