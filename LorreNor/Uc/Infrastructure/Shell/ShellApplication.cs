/*
 * Starts the smart client application, with a WorkItem as its root and ShellForm as its window,
 * using the supplied service provider. Any exception from construction or Run is caught. If an
 * AuthorizationException appears anywhere in the inner-exception chain, a rights message is shown
 * and the method returns. Otherwise the exception handling service, if one is registered,
 * processes the exception under a policy. When there is no such service, or the service does not
 * mark the exception handled, a generic error box is shown.
 */
using System;
using LorreNor.ExceptionHandling;
using LorreNor.Uc.Infrastructure.Library;
using Microsoft.Practices.CompositeUI;
using LorreNor.Utils;

namespace LorreNor.Uc.Infrastructure.Shell
{
    /// <summary>
    /// Реализует объект приложения - окно приложения.
    /// </summary>
    internal class ShellApplication : SmartClientApplication<WorkItem, ShellForm>
    {
        #region Конструкторы

        /// <summary>
        /// The constructor is private, so MainInEnvironment is the only way to create the
        /// application.
        /// </summary>
        private ShellApplication(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {

        }

        #endregion

        #region Точка входа в приложение

        /// <summary>
        /// Основная точка входа в приложение.
        /// </summary>
        [STAThread]
        public static void MainInEnvironment(IServiceProvider serviceProvider)
        {
            // The check sits outside the try, so a null provider reaches the caller as an
            // exception instead of being shown in a message box.
            if (serviceProvider == null)
                throw new ArgumentNullException("serviceProvider");

            ShellApplication shellApplication;
            try
            {
                shellApplication = new ShellApplication(serviceProvider);
                shellApplication.Run();
            }
            catch (Exception darn)
            {
                // The whole InnerException chain is walked, so an authorization failure wrapped by
                // other exceptions still gets its own message.
                for (Exception inner = darn; inner != null; inner = inner.InnerException)
                {
                    if (inner is LorreNor.Security.Authorization.AuthorizationException)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            "Пользователю не назначены права на работу в ЕКП.\nУбедитесь в наличии прав и перезапустите ЕКП.\nПриложение будет закрыто.",
                            "Непредвиденная ситуация",
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                }

                IExceptionHandlingService exceptionHandlingService = (IExceptionHandlingService)serviceProvider.GetService(
                    typeof(IExceptionHandlingService));

                if (exceptionHandlingService != null)
                {
                    var context = ExceptionHandlingHelper.HandleException(
                        exceptionHandlingService,
                        darn,
                        "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/Internal",
                        null,
                        null,
                        "Возникла непредвиденная ситуация, при работе с приложением. Приложение будет закрыто.",
                        null);
                    // Returning here stops a handled exception from also showing the generic
                    // message box below.
                    if (context.IsHandled)
                        return;
                }

                // Reached when no exception handling service is registered or the service leaves
                // the exception unhandled.
                System.Windows.Forms.MessageBox.Show("Возникла непредвиденная ситуация, при работе с приложением. \nПриложение будет закрыто.\nПодробное описание смотрите в системном журнале Windows.",
                                                                        "Непредвиденная ситуация",
                                                                        System.Windows.Forms.MessageBoxButtons.OK,
                                                                        System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        protected override void BeforeInitializeRootWorkItem(WorkItem rootWorkItem)
        {
            // The base step runs first; then the root work item is initialised under the name
            // "RootWorkItem" with the application's root service provider.
            base.BeforeInitializeRootWorkItem(rootWorkItem);

            rootWorkItem.SmartInitializeWorkItem(null, "RootWorkItem", this.RootServiceProvider);
        }

    }
}
