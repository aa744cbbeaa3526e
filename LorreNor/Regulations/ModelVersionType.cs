namespace LorreNor.Regulations
{
    /// <summary>
    /// Тип версии модели регламента: целевая или версия с состоянием.
    /// </summary>
    public enum ModelVersionType
    {
        Target,
        WithState,
    }
}
