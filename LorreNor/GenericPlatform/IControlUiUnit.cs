using System;

namespace LorreNor.GenericPlatform
{
    /// <summary>
    /// Элемент управления UI-юнита, который строит и освобождает GenericControlGuardian.
    /// </summary>
    public interface IControlUiUnit : IDisposable
    {
    }
}
