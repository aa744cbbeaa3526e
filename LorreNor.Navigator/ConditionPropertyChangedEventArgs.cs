/*
 * Event data that pairs a changed property's name with a dictionary of values, both fixed at
 * construction.
 */
namespace LorreNor.Navigator;

using System;
using System.Collections.Generic;

internal sealed class ConditionPropertyChangedEventArgs : EventArgs
{
    public ConditionPropertyChangedEventArgs(string propertyName,
                                                 Dictionary<string, object>
                                                     propertyValues)
    {
        PropertyName = propertyName;
        // The dictionary reference is kept as passed, without copying or null checks, so later
        // caller edits show through PropertyValues.
        PropertyValues = propertyValues;
    }

    public string PropertyName { get; }
    public Dictionary<string, object> PropertyValues { get; }
}
