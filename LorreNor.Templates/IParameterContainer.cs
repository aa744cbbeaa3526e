/*
 * Exposes one parameter as a raw string, its type and a typed value.
 */
using System;

namespace LorreNor.Templates
{
    public interface IParameterContainer
    {
        string Value { get; }

        Type ParameterType { get; }

        object TypedValue { get; }
    }
}
