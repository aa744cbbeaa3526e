/*
 * Raises UI Automation events and notifications for a provider through P/Invoke calls into
 * UIAutomationCore.dll, so callers get an exception instead of having to check a return code. The
 * thrown exception carries no HRESULT or message.
 */
using System;
using System.Windows.Automation.Provider;
using System.Runtime.InteropServices;

namespace LorreNor.Uc.UiAutomation
{
    /// <summary>
    /// Thin wrappers over the native UI Automation event functions, turning a nonzero HRESULT into
    /// an exception.
    /// </summary>
    internal static class UiAutomationInterop
    {
        public static void RaiseEvent(IRawElementProviderSimple provider, AutomationEvent automationEvent)
        {
            // The event is passed as its underlying integer, so its values must equal the native
            // event identifiers.
            int hr = UiaRaiseAutomationEvent(provider, (int)automationEvent);
            // Any nonzero HRESULT is treated as failure, including non-error success codes.
            if (hr != 0) throw new InvalidOperationException();
        }

        public static void RaiseNotificationEvent(IRawElementProviderSimple provider, AutomationNotificationKind notificationKind, AutomationNotificationProcessing notificationProcessing, string notificationText, string activityId)
        {
            int hr = UiaRaiseNotificationEvent(provider, notificationKind, notificationProcessing, notificationText, activityId);
            // Same rule as RaiseEvent: any nonzero HRESULT throws.
            if (hr != 0) throw new InvalidOperationException();
        }

        /// <summary>
        /// SetLastError is set, but neither wrapper reads the last Win32 error; failure is judged
        /// only by the returned HRESULT.
        /// </summary>
        [DllImport("UIAutomationCore.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int UiaRaiseAutomationEvent(IRawElementProviderSimple provider, int id);

        /// <summary>
        /// Both strings are marshalled as BSTRs for the duration of the call.
        /// </summary>
        [DllImport("UIAutomationCore.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int UiaRaiseNotificationEvent(IRawElementProviderSimple provider, AutomationNotificationKind notificationKind, AutomationNotificationProcessing notificationProcessing, [MarshalAs(UnmanagedType.BStr)] string notificationText, [MarshalAs(UnmanagedType.BStr)] string activityId);
    }
}
