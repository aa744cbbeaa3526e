namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Действие без параметра и результата.
    /// </summary>
    public interface IActionTask : IGenericTask
    {
    }
}
