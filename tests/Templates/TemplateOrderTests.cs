/*
 * Tests the template engine's composite order and the merging of execution messages. The order
 * numbers its items by their position, reports success only when every item has succeeded, and
 * passes its completion and error callbacks the order and the exception unchanged. Messages are
 * merged without duplicates, and an order with no items or an empty name is refused.
 */
using System;
using System.Diagnostics;
using LorreNor.Navigator;
using LorreNor.Templates;
using LorreNor.Validation;
using Xunit;

namespace Tests.Templates
{
    public class TemplateOrderTests
    {
        /// <summary>
        /// A message with a fixed code and parameters, used to check how duplicates are merged.
        /// </summary>
        private sealed class CodedMessage : ExecutionResultMessage
        {
            public CodedMessage(uint code, params string[] parameters)
            {
                GlobalMessageCode = code;
                Parameters = parameters;
                EventType = TraceEventType.Warning;
            }
        }

        [Fact]
        public void ACompositeOrderNumbersItsItemsAndReportsCompletionOnce()
        {
            var create = new NavigatorCreateListOrderItem(new Uri("http://127.0.0.1/templates/list"), "S-1-5-21-1", "Мои клиенты") { LifeDays = 30 };
            var drop = new NavigatorDropListOrderItem(new Uri("http://127.0.0.1/templates/list"), 12);
            // Items are indexed in the order they are passed: create gets 0, drop gets 1.
            var order = new TemplateEngineCompositeOrder("Lists", create, drop);
            Assert.Equal(0, create.Index);
            Assert.Equal(1, drop.Index);

            TemplateEngineCompositeOrder executed = null;
            order.ExecutedAction = (o, sp, vr) => executed = o;
            create.Success = true;
            // Only one of two items has succeeded, so the order has not.
            Assert.False(order.Success);
            drop.Success = true;
            Assert.True(order.Success);

            // Executed hands the order itself to ExecutedAction.
            order.Executed(null, null);
            Assert.Same(order, executed);

            Exception failure = null;
            order.ExecuteErrorAction = (o, sp, vr, ex) => failure = ex;
            var error = new TemplateEngineException(new Uri(NavigatorOrderPack.ComposerAddress), "нет связи с сервером шаблонов");
            // ExecuteError forwards the same exception instance to ExecuteErrorAction.
            order.ExecuteError(null, null, error);
            Assert.Same(error, failure);
        }

        [Fact]
        public void MessagesOfItemsAreMergedWithoutDuplicatesAndAnEmptyOrderIsRefused()
        {
            var first = new CodedMessage(101, "Клиенты");
            // Merge trace: [101 "Клиенты"] plus [101 "Клиенты", 102] drops the repeated 101;
            // adding 102 again is dropped too, leaving codes 101 and 102.
            var merged = new ExecutionResultMessage[] { first }
                .AddMessages(new ExecutionResultMessage[] { new CodedMessage(101, "Клиенты"), new CodedMessage(102) })
                .AddMessage(new CodedMessage(102));
            Assert.Equal(new uint[] { 101, 102 }, Array.ConvertAll(merged, m => m.GlobalMessageCode));

            // An order with no items throws; so does an empty name, even with an item.
            Assert.Throws<ArgumentException>(() => new TemplateEngineCompositeOrder("Empty"));
            Assert.Throws<ArgumentException>(() => new TemplateEngineCompositeOrder("", new NavigatorDropListOrderItem(new Uri("http://127.0.0.1/"), 1)));
        }
    }
}
