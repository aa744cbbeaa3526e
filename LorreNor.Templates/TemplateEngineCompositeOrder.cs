/*
 * Groups order items under a name as one order. The constructor rejects an empty name or item
 * list, writes each item's position into its Index and exposes the same array read-only, so items
 * keep their own mutable state and Success is true only when every item succeeded. Executed and
 * ExecuteError forward to optional callback delegates and are virtual, so subclasses can replace
 * that behavior.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LorreNor.Validation;

namespace LorreNor.Templates
{
    public class TemplateEngineCompositeOrder
    {
        public TemplateEngineCompositeOrder(string orderName, params TemplateEngineOrderItem[] orders)
        {
            if (string.IsNullOrEmpty(orderName)) throw new ArgumentException("orderName is null or empty.", nameof(orderName));
            if (orders == null || orders.Length == 0) throw new ArgumentException("order is null or empty.", nameof(orders));

            OrderName = orderName;

            // Mutates the caller's items: an item placed in two orders keeps the index from the
            // order built last.
            EnumerateOrders(orders);

            Orders = new ReadOnlyCollection<TemplateEngineOrderItem>(orders);
        }

        public string OrderName { get; }

        public IList<TemplateEngineOrderItem> Orders { get; }

        public bool Success => Orders.All(i => i.Success);

        public Action<TemplateEngineCompositeOrder, IServiceProvider, IValidationResult> ExecutedAction { get; set; }

        public Action<TemplateEngineCompositeOrder, IServiceProvider, IValidationResult, Exception> ExecuteErrorAction { get; set; }

        private void EnumerateOrders(TemplateEngineOrderItem[] orders)
        {
            for (var i = 0; i < orders.Length; i++)
                orders[i].Index = i;
        }

        public virtual void Executed(IServiceProvider serviceProvider, IValidationResult validationResult)
        {
            ExecutedAction?.Invoke(this, serviceProvider, validationResult);
        }

        public virtual void ExecuteError(IServiceProvider serviceProvider, IValidationResult validationResult, Exception exception)
        {
            ExecuteErrorAction?.Invoke(this, serviceProvider, validationResult, exception);
        }
    }
}
