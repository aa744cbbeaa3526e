/*
 * Exercises TemplatesController's validation path with hand-written engine and provider stubs. A
 * rejecting engine, found through its own GetService, records the composer address it receives. It
 * then writes a warning and an error into a child of the order's scope, and the test reads both
 * back through the controller's IValidationResult. A second test builds a scope tree directly to
 * show that warnings leave it valid while a descendant's error does not. A third starts a
 * background order with no engine available and checks the failure reaches both the order's error
 * action and the controller's event.
 */
using System;
using System.Collections.Generic;
using LorreNor.Navigator;
using LorreNor.Templates;
using LorreNor.Validation;
using Xunit;

namespace Tests.Navigator
{
    public class TemplatesControllerValidationTests
    {
        /// <summary>An engine that rejects every order with one error in a scope of the order.</summary>
        private sealed class RejectingEngine : IDistributedTemplateEngineService, IServiceProvider
        {
            /// <summary>
            /// Set by TryExecuteOrder so the test can check which composer address the controller
            /// passed in.
            /// </summary>
            public Uri ComposerAddress;

            public object GetService(Type serviceType) => serviceType == typeof(IDistributedTemplateEngineService) ? this : null;

            public bool IsDisposed => false;

            public bool TryExecuteOrder(IServiceProvider serviceProvider, Uri packComposerAddress, IValidationResult validationResult, TemplateEngineCompositeOrder order, string contextName, string[] sites)
            {
                ComposerAddress = packComposerAddress;
                // The error is added two levels down, in a child of the order's scope. The test
                // expects it reported with the child's description and with the order as subject.
                using (IValidationScope scope = validationResult.Create(null, "Заказ " + order.OrderName, order, "составной заказ"))
                {
                    IValidationScope child = scope.CreateChild("Шаблон запроса");
                    child.AddWarningMessage("шаблон устарел");
                    child.AddErrorMessage("Шаблон {0} не найден", "q1");
                }
                return false;
            }

            public IAsyncResult BeginExecuteOrder(AsyncCallback callback, IServiceProvider serviceProvider, Uri packComposerAddress, IValidationResult validationResult, TemplateEngineCompositeOrder order, string contextName, string[] sites) => throw new NotSupportedException();
            public bool EndExecuteOrder(IAsyncResult asyncResult, out TemplateEngineCompositeOrder order) => throw new NotSupportedException();
            public ITemplateType OpenTemplate(IServiceProvider serviceProvider, Uri address, string contextName, string[] sites) => throw new NotSupportedException();
            public void Dispose() { }
        }

        /// <summary>
        /// Resolves no service at all, so the controller finds no engine for the background order.
        /// </summary>
        private sealed class EmptyProvider : IServiceProvider
        {
            public object GetService(Type serviceType) => null;
        }

        [Fact]
        public void RejectedOrderLeavesItsErrorsInTheControllersValidationResult()
        {
            var engine = new RejectingEngine();
            var controller = new TemplatesController();
            var order = new TemplateEngineCompositeOrder("Load", new OpenTemplateOrderItem(new Uri("logicalCatalog://Templates/q1")));

            IValidationResult result = controller.CreateValidationResult(engine);
            bool ok = controller.TryExecuteOrder(engine, result, "ctx", order);

            Assert.False(ok);
            Assert.Equal(NavigatorOrderPack.ComposerAddress, engine.ComposerAddress.OriginalString);
            Assert.False(result.IsValid);
            ValidationErrorException error = Assert.Single(result.Errors);
            Assert.Equal("Шаблон q1 не найден", error.Message);
            Assert.Equal("Шаблон запроса", error.ScopeDescription);
            Assert.Same(order, error.Subject);
            // The error text is expected on the second line of the result message, index 1 after
            // splitting on newlines.
            Assert.Equal("Шаблон q1 не найден", result.GetResultMessage().Split('\n')[1].Trim());

            IValidationSubjectInfo subject;
            Assert.True(result.TryGetSubjectInfo(order, out subject));
            Assert.Equal(1, subject.ErrorCounter);
            Assert.Equal(1, subject.WarningCounter);
            Assert.False(subject.IsValid);
        }

        [Fact]
        public void WarningsAloneKeepTheScopeTreeValidAndTotalsCountChildren()
        {
            IValidationResult result = new ValidationResult(false);
            using (IValidationScope root = result.Create(null, "root", null))
            {
                IValidationScope child = root.CreateChild("child");
                child.AddWarningMessage("w");
                Assert.True(root.IsValid);
                Assert.Equal(1, root.GetTotalWarnings());
                child.CreateChild("grandchild").AddErrorMessage(new InvalidOperationException(), "e");
                Assert.False(root.IsValid);
                // ErrorCounter counts only the scope's own messages, while GetTotalErrors adds
                // descendants, here the grandchild's single error. IsValid follows the total.
                Assert.Equal(0, root.ErrorCounter);
                Assert.Equal(1, root.GetTotalErrors());
            }
            Assert.False(result.IsValid);
            // The result is invalid, yet Errors stays empty for this error added with an exception
            // argument.
            Assert.Empty(result.Errors);
        }

        [Fact]
        public void BackgroundOrderWithoutEngineIsReportedThroughTheErrorPathAndControllerStaysIdle()
        {
            var controller = new TemplatesController();
            var provider = new EmptyProvider();
            Exception reported = null;
            var order = new TemplateEngineCompositeOrder("Load", new OpenTemplateOrderItem(new Uri("logicalCatalog://Templates/q1")))
            {
                ExecuteErrorAction = (o, sp, vr, e) => reported = e
            };
            TemplatesController.ExecuteErrorOrderEventArgs raised = null;
            controller.OnOrderExecuteError += (s, a) => raised = a;

            // EmptyProvider yields no engine, so the order fails with InvalidOperationException.
            // That exception is expected in ExecuteErrorAction and, as the same instance, in
            // OnOrderExecuteError by the time the call returns, with IsBusy false afterwards.
            controller.BeginExecuteOrder(provider, controller.CreateValidationResult(provider), "ctx", order);

            Assert.IsType<InvalidOperationException>(reported);
            Assert.Same(reported, raised.Error);
            Assert.Same(order, raised.Order);
            Assert.False(controller.IsBusy);
        }
    }
}
