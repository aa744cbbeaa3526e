/*
 * Work item that creates a TController in its Items during OnBuiltUp and exposes it; until then
 * Controller is default.
 */
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Interface
{
    public sealed class ControlledWorkItem<TController> : WorkItem
    {
        public TController Controller { get; private set; }

        public override void OnBuiltUp(string id)
        {
            base.OnBuiltUp(id);

            Controller = Items.AddNew<TController>();
        }
    }
}
