namespace LorreNor.Shared
{
    /// <summary>
    /// Создает экземпляр объекта.
    /// </summary>
    public delegate object FactoryHandler();

    /// <summary>
    /// Создает экземпляр объекта заданного типа.
    /// </summary>
    public delegate T FactoryHandler<T>();
}
