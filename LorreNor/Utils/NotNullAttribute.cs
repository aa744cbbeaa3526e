using System;

namespace LorreNor.Utils
{
    /// <summary>
    /// Помечает значение, которое никогда не бывает null (в том числе возвращаемое значение).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, Inherited = false)]
    internal sealed class NotNullAttribute : Attribute
    {
    }
}
