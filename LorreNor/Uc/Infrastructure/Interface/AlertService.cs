/*
 * Shows or hides the alert panel by building a new AlertInfo and assigning it to the Alert
 * property of the window manager service. That service is looked up from the injected provider on
 * every call. The shorter SetAlert overload forwards with canDismiss set to false. A supplied
 * button is copied into a new instance rather than stored, and Reset hides the panel while still
 * setting the task panel state.
 */
using System;
using System.Diagnostics;
using LorreNor.Alerting;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Interface
{
    internal class AlertService : IAlertService
    {
        public AlertService(IServiceProvider services)
        {
            this.services = services;
        }

        public void SetAlert(TraceEventType eventType, string shortMessage, string description, bool showProgress, bool disableTaskPanel, AlertButton button = null)
        {
            SetAlert(eventType, shortMessage, description, showProgress, disableTaskPanel, false, button);
        }

        public void SetAlert(TraceEventType eventType, string shortMessage, string description, bool showProgress, bool disableTaskPanel, bool canDismiss, AlertButton button = null)
        {
            IWindowsManagerInternalService wSvc = (IWindowsManagerInternalService)services.GetService(typeof(IWindowsManagerInternalService));

            // If the provider returns no window manager, the alert is dropped without error.
            if (wSvc == null)
            {
                return;
            }

            wSvc.Alert = new AlertInfo()
            {
                ShowAlertPanel = true,
                EventType = eventType,
                ShortMessage = shortMessage,
                Description = description,
                ShowProgress = showProgress,
                TaskPanelState = disableTaskPanel ? TaskPanelState.Disable : TaskPanelState.Enable,
                CanDismiss = canDismiss,
                Button = CreateAlertButtonIfNotNull(button)
            };
        }

        /// <summary>
        /// A null button yields null. A button whose Action is null throws NullReferenceException,
        /// and because this runs inside the initializer, the previous alert stays in place.
        /// </summary>
        private static AlertButton CreateAlertButtonIfNotNull(AlertButton alertButton)
        {
            if (alertButton == null)
            {
                return null;
            }

            return new AlertButton()
            {
                Text = alertButton.Text,
                Action = alertButton.Action ?? throw new NullReferenceException("alertButton.Action")
            };
        }

        public void Reset(bool disableTaskPanel)
        {
            IWindowsManagerInternalService wSvc = (IWindowsManagerInternalService)services.GetService(typeof(IWindowsManagerInternalService));

            // The whole AlertInfo is replaced, so the message, event type, button and dismiss flag
            // are not carried over.
            wSvc.Alert = new AlertInfo()
            {
                ShowAlertPanel = false,
                TaskPanelState = disableTaskPanel ? TaskPanelState.Disable : TaskPanelState.Enable
            };
        }

        private readonly IServiceProvider services;
    }
}
