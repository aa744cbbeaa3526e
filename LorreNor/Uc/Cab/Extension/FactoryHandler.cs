namespace LorreNor.Uc.Cab.Extension
{
    /// <summary>
    /// Фабрика поставщика, создаваемого по первому запросу.
    /// </summary>
    public delegate TRegisterAs FactoryHandler<TRegisterAs>();

    /// <summary>
    /// Фабрика поставщика с данными, создаваемого по первому запросу.
    /// </summary>
    public delegate TRegisterAs FactoryHandler<TRegisterAs, TData>(TData data);
}
