namespace LorreNor.Shared
{
    /// <summary>
    /// Маркер политики: общий тип элементов списков и контейнеров политик (<see cref="IPolicyList"/>, <see cref="PolicyContainer"/>).
    /// </summary>
    public interface IPolicy
    {
    }
}
