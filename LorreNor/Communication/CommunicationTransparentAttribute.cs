using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Данный класс предназначен для пометки серверных классов как прозрачные 
    /// для применения политик конфигурирования каждого серверного вызова как транзакционного
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CommunicationTransparentAttribute : Attribute
    {
    }
}
