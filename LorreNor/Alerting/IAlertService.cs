/*
 * Declares an alert service that sets an alert from a trace event type, texts and flags, or resets
 * it.
 */
using System.Diagnostics;
using System.Diagnostics.Contracts;

namespace LorreNor.Alerting
{
    internal interface IAlertService
    {
        void SetAlert(TraceEventType eventType, string shortMessage, string description, bool showProgress, bool disableTaskPanel, AlertButton button = null);
        /// <summary>
        /// Adds a canDismiss flag to the first overload; the button stays optional.
        /// </summary>
        void SetAlert(TraceEventType eventType, string shortMessage, string description, bool showProgress, bool disableTaskPanel, bool canDismiss, AlertButton button = null);
        void Reset(bool disableTaskPanel);
    }
}
