/*
 * Shows a message in one of three ways, chosen by its display mode: a modal dialog holding a
 * message view, a modal dialog holding error details, or a desktop alert. CheckSupportMessage
 * decides which mode and category pairs are accepted, and Show sends each supported mode through
 * ShowCore. ShowCore runs the chosen routine on the parent form's UI thread when it can. The modal
 * routines write the dialog's result back into the message. Each alert gets its own nested
 * handler, which activates a related window and copies the alert text when the link is clicked,
 * then detaches itself when the alert closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Library.UI;
using Infragistics.Win.Misc;
using LorreNor.CorLib.Uc.Properties;

namespace LorreNor.Uc.Infrastructure.Layout.Providers
{
    public sealed class UcMessageProvider : IUcMessageProvider
    {
        internal delegate void ShowAlertAction(MessageInfoContext message);
        internal delegate void ShowMessageAction(MessageInfoContext message);

        private readonly WorkItem workItem;

	    [InjectionConstructor]
	    public UcMessageProvider(WorkItem workItem)
	    {
		    this.workItem = workItem;
	    }

	    #region Implementation of IUcMessageProvider

        int IUcMessageProvider.Priority
        {
            get { return 0; }
        }

        /// <summary>
        /// ShowMessage mode accepts Error, Exclamation, Info and Question. ShowDetails accepts only
        /// Error. ShowAlert accepts every category except Question. Any other display mode is
        /// rejected.
        /// </summary>
        bool IUcMessageProvider.CheckSupportMessage(MessageInfoContext message)
        {
            var displayMode = message.DisplayMode;
            var category = message.Category;
            switch (displayMode)
            {
                case MessageDisplayMode.ShowMessage:
                    return category == MessageCategory.Error
                           || category == MessageCategory.Exclamation
                           || category == MessageCategory.Info
                           || category == MessageCategory.Question;

                case MessageDisplayMode.ShowDetails:
                    return category == MessageCategory.Error;

                case MessageDisplayMode.ShowAlert:
                    return category == MessageCategory.Error 
                        || category == MessageCategory.Exclamation 
                        || category == MessageCategory.Info;
                default:
					return false;
            }
        }

        /// <summary>
        /// Dispatches on display mode alone and does not check the category, so CheckSupportMessage
        /// is the filter for categories. Any mode other than the three handled here throws
        /// NotSupportedException.
        /// </summary>
        void IUcMessageProvider.Show(MessageInfoContext message, Form parentForm)
        {
            var displayMode = message.DisplayMode;
            switch (displayMode)
            {
                case MessageDisplayMode.ShowMessage:
                    ShowCore(message, parentForm, ShowMessage);
                    break;

                case MessageDisplayMode.ShowDetails:
                    ShowCore(message, parentForm, ShowErrorDetails);
                    break;

                case MessageDisplayMode.ShowAlert:
                    ShowCore(message, parentForm, ShowAlert);
                    break;

                default:
					throw new NotSupportedException();
            }
        }

        #endregion private

        /// <summary>
        /// When the parent form exists and its handle is created, Control.Invoke runs the routine
        /// synchronously on the thread that owns the form, which lets callers on other threads
        /// reach UI code. Otherwise the routine runs on the calling thread. In both cases it has
        /// finished before Show returns, so message.DialogResult is already set.
        /// </summary>
        private void ShowCore(MessageInfoContext message, Form parentForm, Action<MessageInfoContext, Form> act)
        {
            if ((parentForm != null) && (parentForm.Created))
            {
                parentForm.Invoke(act, new object[] { message, parentForm });
            }
            else
            {
                act.Invoke(message, parentForm);
            }
        }
        
        private void ShowMessage(MessageInfoContext message, Form parentForm)
        {
            // The view control's size sets the form's client area, so the dialog fits the view
            // exactly.
            var viewControl = new MessageBoxView(message);
            var f = new Form
            {
                ClientSize = viewControl.Size,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = message.ShowInTaskBar,
                FormBorderStyle = message.FormBorderStyle,
                StartPosition = FormStartPosition.CenterParent,
                WindowState = message.FormWindowState,
                Text = "Внимание"
            };
            f.Controls.Add(viewControl);
            // Setting the owner keeps the dialog above the parent form and gives CenterParent a
            // form to center on.
            if (parentForm != null)
                f.Owner = parentForm;

            // ShowDialog blocks until the dialog closes, and its result is stored on the message
            // so the caller can read it.
            message.DialogResult = f.ShowDialog();
        }

        private void ShowErrorDetails(MessageInfoContext message, Form parentForm)
        {
            var viewControl = new ErrorDetailView(message);
            var f = new Form
            {
                ClientSize = viewControl.Size,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = message.ShowInTaskBar,
                FormBorderStyle = message.FormBorderStyle,
                StartPosition = FormStartPosition.CenterParent,
                WindowState = message.FormWindowState,
                Text = "Ошибка"
            };
            f.Controls.Add(viewControl);
            if (parentForm != null)
                f.Owner = parentForm;

            message.DialogResult = f.ShowDialog();
        }

        /// <summary>
        /// Picks a system icon and a resource caption from the category. A category not listed
        /// leaves both null, so the alert then has no image unless the message supplies one, and no
        /// caption unless message.Caption is set.
        /// </summary>
        private void ShowAlert(MessageInfoContext message, Form parentForm)
        {
            Icon icon = null;
            string messagecaption = null;
            switch (message.Category)
            {
                case MessageCategory.Info:
                    icon = SystemIcons.Information;
                    messagecaption = Resources.MessageBox_Information;
                    break;
                case MessageCategory.Exclamation:
                    icon = SystemIcons.Exclamation;
                    messagecaption = Resources.MessageBox_Warning;
                    break;
                case MessageCategory.Error:
                    icon = SystemIcons.Error;
                    messagecaption = Resources.MessageBox_Error;
                    break;
                case MessageCategory.Question:
                    icon = SystemIcons.Question;
                    messagecaption = Resources.MessageBox_Question;
                    break;
            }
            // A non-empty message caption wins over the category caption. A message sound wins
            // over the default notification sound.
            var windowInfo = new UltraDesktopAlertShowWindowInfo
            {
                Caption = !string.IsNullOrEmpty(message.Caption) ? message.Caption : messagecaption,
                Sound = message.Sound!=null ? message.Sound : Resources.NOTIFY
            };
            // Image priority: first the message's own image, then the category icon converted to a
            // bitmap, otherwise none.
            if (message.Image!=null)
                windowInfo.Image = message.Image;
            else if (icon != null)
                windowInfo.Image = icon.ToBitmap();

            // Уникальный ключ окна
            windowInfo.Key = Guid.NewGuid().ToString();
            // Newlines become <br/> for the alert's text display. AlertLinkClicked reverses this
            // replacement when it copies the text.
            windowInfo.Text = message.Message.Replace("\n", "<br/>");

            var desktopAlert = CreateAlert();
            // Если определён период автозакрытия, то...
            if (message.AutoCloseDelay!=TimeSpan.Zero)
            {
                var timespan = (int)message.AutoCloseDelay.TotalMilliseconds;
                if (timespan < 0)
                    timespan = 0;
                if (timespan > 3600000)
                    timespan = 3600000;
                desktopAlert.AutoCloseDelay = timespan;
            }
            else
            {
                // A zero delay falls back to 2000 ms, the same value CreateAlert already sets.
                desktopAlert.AutoCloseDelay = 2000;
            }

            var dataHelper = new DataContextHelper(message);
            Guid smartPartId;
            // The return value is ignored, so the handler receives whatever the out parameter
            // holds when the "smartPartId" item is absent.
            dataHelper.TryGetContextItemValue("smartPartId", out smartPartId);
            
            // One handler per alert. Its events are bound before Show so that clicks on this
            // alert's window are caught, and the subscription keeps the handler reachable while
            // the alert lives.
            var alertAdapter = new AlertLinkClickHandler(workItem,smartPartId,desktopAlert);
            alertAdapter.BindEventHandlers();
            desktopAlert.Show(windowInfo);
        }

        /// <summary>
        /// Builds a fresh alert for each message. Treating the text as a link is what makes clicks
        /// on the text raise DesktopAlertLinkClicked. The caption and footer are not links.
        /// </summary>
        private UltraDesktopAlert CreateAlert()
        {
            var desktopAlert = new UltraDesktopAlert(null)
                                   {
                                       CaptionAreaAppearance = {Image = Resources.gear_time},
                                       AnimationStyleShow = AnimationStyle.Fade,
                                       AnimationStyleAutoClose = AnimationStyle.Fade,
                                       AnimationSpeed = AnimationSpeed.Fast,
                                       AllowMove = Infragistics.Win.DefaultableBoolean.False,
                                       ImageSize = new Size(32, 32),
                                       ButtonImageSize = new Size(16,16),
                                       MultipleWindowDisplayStyle = MultipleWindowDisplayStyle.Tiled,
                                       CloseButtonVisible = Infragistics.Win.DefaultableBoolean.True,
                                       TreatTextAsLink = Infragistics.Win.DefaultableBoolean.True,
                                       TreatCaptionAsLink = Infragistics.Win.DefaultableBoolean.False,
                                       TreatFooterTextAsLink = Infragistics.Win.DefaultableBoolean.False,
                                       AutoCloseDelay = 2000,
                                       AutoClose = Infragistics.Win.DefaultableBoolean.True
                                   };
            return desktopAlert;
        }
        /// <summary>
        /// Links one alert to the window identified by smartPartId and to the work item's services.
        /// </summary>
        private class AlertLinkClickHandler
        {
            private readonly WorkItem _workItem;
            private readonly Guid smartPartId;
            private readonly UltraDesktopAlert desktopAlert;
            public AlertLinkClickHandler(WorkItem pWorkItem,Guid pSmartPartId, UltraDesktopAlert pDesktopAlert)
            {
                _workItem = pWorkItem;
                smartPartId = pSmartPartId;
                desktopAlert = pDesktopAlert;
            }

            public void BindEventHandlers()
            {
                desktopAlert.DesktopAlertLinkClicked += AlertLinkClicked;
                desktopAlert.DesktopAlertClosed += AlertClosed;
            }

            /// <summary>
            /// The tree service is resolved at click time, not when the alert is created. The
            /// window is activated only when TryGetWindow finds it. The clipboard is cleared first,
            /// and empty text leaves it untouched.
            /// </summary>
            private void AlertLinkClicked(object sender, DesktopAlertLinkClickedEventArgs e)
            {
                var treeService = _workItem.Services.Get<IWindowsTreeService>(true);
                IWindowInfo window;
                
                if (treeService.TryGetWindow(smartPartId, out window))
                    treeService.ActivateWindow(window);
                var textMessage = e.WindowInfo.Text;
                if (!String.IsNullOrEmpty(textMessage))
                {
                    Clipboard.Clear();
                    textMessage = textMessage.Replace("<br/>", Environment.NewLine);
                    Clipboard.SetText(textMessage);
                }
            }

            /// <summary>
            /// Removes both subscriptions so the closed alert no longer holds a reference to this
            /// handler.
            /// </summary>
            private void AlertClosed(object sender, DesktopAlertClosedEventArgs e)
            {
                desktopAlert.DesktopAlertLinkClicked -= AlertLinkClicked;
                desktopAlert.DesktopAlertClosed -= AlertClosed;
            }
        }
    }
}
