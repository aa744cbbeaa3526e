/*
 * Marks a method with an action name; one method may carry several of these, and overrides inherit
 * them.
 */
using System;

namespace LorreNor.Uc.Infrastructure.Interface
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string actionName)
        {
            ActionName = actionName;
        }

        public string ActionName { get; set; }
    }
}
