/*
 * Runs an action on the UI thread, either inline when already there or posted to the main form
 * without waiting; it throws if the main form is not yet set.
 */
using System;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Library;

namespace LorreNor.Utils.Async
{
    internal static class  UiThreadInvoker
    {
        public static void Invoke(Action action)
        {
            var uiManagedThreadId = SmartClientApplicationSharedState.UiManagedThreadId;
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == uiManagedThreadId)
            {
                action();
                return;
            }

            var form = SmartClientApplicationSharedState.MainForm;
            if (form == null)
                throw new InvalidOperationException("Приложение еще не инициализировано. MainForm = null.");

            // An uncreated or disposed form means the action is dropped silently, not queued.
            if (!form.IsHandleCreated || (form).IsDisposed)
            {
                return;
            }

            if (!form.InvokeRequired)
            {
                action();
            }
            else
            {
                try
                {
                    // BeginInvoke does not wait for the action, and any exception from the posting
                    // itself is swallowed.
                    form.BeginInvoke(action);
                }
                catch
                {}
            }
        }
    }
}
