/*
 * Bundles a batch of values for conversion to one target type. Each input value is wrapped, in
 * enumeration order, in an ObjectConvertContext with a zero-based index. A shared base context and
 * an internal reduce callback are kept alongside the wrapped values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.GenericPlatform.Automation;

public class ObjectConvertRequest<TBaseContext>
{
    internal ObjectConvertRequest(TBaseContext baseContext, Action<ObjectConvertRequest<TBaseContext>> reduceAction, Type targetType, IEnumerable inValues)
    {
        if (targetType == null)
            throw new ArgumentNullException(nameof(targetType));
        if (inValues == null)
            throw new ArgumentNullException(nameof(inValues));
        // baseContext is not checked and may be null; the other three arguments throw
        // ArgumentNullException when null.
        BaseContext = baseContext;
        ReduceAction = reduceAction ?? throw new ArgumentNullException(nameof(reduceAction));
        var contexts = new List<ObjectConvertContext>();
        var index = 0;
        // The sequence is enumerated once, here, so the read-only list is a snapshot. For example,
        // three values give contexts with indexes 0, 1 and 2.
        foreach (var value in inValues)
        {
            var context = new ObjectConvertContext(index++, targetType, value);
            contexts.Add(context);
        }

        ObjectContexts = new ReadOnlyCollection<ObjectConvertContext>(contexts);
    }


    public TBaseContext BaseContext { get; }
    internal Action<ObjectConvertRequest<TBaseContext>> ReduceAction { get; }
    
    public int Count => ObjectContexts.Count;
    public IReadOnlyList<ObjectConvertContext> ObjectContexts { get; }
    /// <summary>
    /// Processed starts at zero, and only code inside this assembly can change it.
    /// </summary>
    public int Processed { get; internal set; } = 0;
}
