/*
 * Data-less marker attribute, allowed once on a class or interface and not inherited.
 */
using Microsoft.Practices.ObjectBuilder;
using System;

namespace LorreNor.Uc.Cab.Extension
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false, AllowMultiple = false)]
    public sealed class LocalOnlyAttribute : Attribute
    {
    }
}
