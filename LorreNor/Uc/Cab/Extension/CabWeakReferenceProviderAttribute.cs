/*
 * Data-less marker attribute, allowed once per class and not inherited by subclasses.
 */
using Microsoft.Practices.ObjectBuilder;
using System;

namespace LorreNor.Uc.Cab.Extension
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class CabWeakReferenceProviderAttribute : Attribute
    {
    }
}
