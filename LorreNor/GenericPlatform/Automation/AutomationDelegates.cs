using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Automation
{
    /// <summary>Сбор аспектов значения.</summary>
    public delegate void CollectAspectsAction<in TContext>(TContext executingContext, object value);

    /// <summary>Преобразование объекта.</summary>
    public delegate bool ConvertObjectAction<in TContext>(TContext executingContext, object value, out object convertedObject);

    /// <summary>Декомпозиция значения на составные объекты.</summary>
    public delegate IEnumerable<object> DecomposeAction<in TContext>(TContext executingContext, object value);
}
