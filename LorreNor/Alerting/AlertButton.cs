/*
 * Holds a button's caption and the action it runs, as mutable fields.
 */
namespace LorreNor.Alerting
{
    using System;

    internal sealed class AlertButton
    {
        public string Text;
        public Action Action;
    }
}
