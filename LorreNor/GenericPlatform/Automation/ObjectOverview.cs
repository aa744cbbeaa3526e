/*
 * Wraps a value together with its own aspect dictionary. Equality depends on the wrapped value
 * alone, so two overviews of equal values compare equal even when their aspects differ.
 */
using System;
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.GenericPlatform.Automation;

public sealed class ObjectOverview : IEquatable<ObjectOverview>
{
    private readonly AspectDictionary aspects;

    public ObjectOverview(object containedValue)
    {
        ContainedValue = containedValue;
        // Every overview starts with a fresh, empty aspect dictionary.
        aspects = new AspectDictionary();
    }

    public object ContainedValue { get; }

    public AspectDictionary Aspects => aspects;

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        var target = obj as ObjectOverview;
        return target != null && Equals(target);
    }

    public override int GetHashCode()
    {
        // A null contained value hashes to 0, which stays consistent with Equals treating two null
        // values as equal.
        return ContainedValue != null ? ContainedValue.GetHashCode() : 0;
    }

    public bool Equals(ObjectOverview other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        return Equals(ContainedValue, other.ContainedValue);
    }

    public static bool operator ==(ObjectOverview left, ObjectOverview right)
    {
        // The static object.Equals handles null operands first and then calls the overridden
        // Equals. So two null references are equal, and null against an instance is not.
        return Equals(left, right);
    }

    public static bool operator !=(ObjectOverview left, ObjectOverview right)
    {
        return !Equals(left, right);
    }
}
