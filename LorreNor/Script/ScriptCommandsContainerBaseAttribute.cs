/*
 * Abstract marker attribute for classes, not inherited and applied at most once; its internal
 * constructor restricts which attributes can derive from it.
 */
using System;
using LorreNor.Catalog.Units;

namespace LorreNor.Script
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public abstract class ScriptCommandsContainerBaseAttribute: UnitMarkerAttribute, IScriptCommandsContainerAttribute
    {
        internal ScriptCommandsContainerBaseAttribute()
        {
        }
    }
}
