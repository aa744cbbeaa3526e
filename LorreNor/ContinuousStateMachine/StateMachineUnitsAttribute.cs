/*
 * Marks a class, once per class and not inherited by subclasses, as a logical catalog type, with a
 * settable Name and internal catalog group and item-type constants.
 */
using LorreNor.Catalog;
using System;
using System.Diagnostics.CodeAnalysis;

namespace LorreNor.ContinuousStateMachine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class StateMachineUnitsAttribute : LogicalCatalogTypeAttribute
    {
        internal const string CatalogGroupName = "StateMachineUnits";
        internal const string CatalogItemTypeName = "StateMachineUnitContainer";

        public StateMachineUnitsAttribute()
        {
        }

        public String Name { get; set; }
    }
}
