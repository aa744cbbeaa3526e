namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Тип элемента метамодели процесса.
    /// </summary>
    public enum ElementType
    {
        Abstract,
        Model,
        Step,
        Port,
        Connector,
    }
}
