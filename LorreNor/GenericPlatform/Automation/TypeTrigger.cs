using System;
using LorreNor.GenericPlatform.Entities;
using JetBrains.Annotations;

namespace LorreNor.GenericPlatform.Automation;

public abstract class TypeTrigger<TType>: AbstractTrigger
{
    /// <summary>
    /// Returns false and the default value when value is null, because a null never matches a type
    /// pattern.
    /// </summary>
    protected static bool TryCastValue([CanBeNull] object value, out TType typedValue)
    {
        if (value is TType tmp)
        {
            typedValue = tmp;
            return true;
        }

        typedValue = default;
        return false;
    }

    public override Type ValueType => typeof(TType);

    #region AbstractTrigger methods definition

    /// <summary>
    ///     Возвращает признак того, что данное значение подходит для применения данного триггера.
    /// </summary>
    /// <param name="context">Окружающий контекст вычисления значения.</param>
    /// <param name="value">Проверяемое значение.</param>
    public override bool CanApply<TContext>(TContext context, object value)
    {
        // A null value never qualifies, even when TType is a reference or nullable type.
        if (value == null)
            return false;
        return value is TType;
    }

    #endregion AbstractTrigger methods definition
}
