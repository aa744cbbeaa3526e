namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Тип версии модели: целевая или версия с состоянием.
    /// </summary>
    public enum ModelVersionType
    {
        Target,
        WithState,
    }
}
