/*
 * Shows an about panel with two read-only text tabs: the first holds version information flattened
 * from groups returned by an about-info service, the second holds a hotfix description or a grey
 * placeholder. The groups are bound to a hidden grid, and the grid's rows are then read back as
 * plain text, both for the version tab and for the copy button. Services arrive through the
 * injection method, which must run before the panel first becomes visible, because the refresh and
 * error paths use them. The content is rebuilt each time the panel becomes visible, and the close
 * button only raises an event for the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Infragistics.Win.UltraWinGrid;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using Infragistics.Win;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Instrumentation;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using System.Windows.Input;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.CorLib.Uc.Properties;

namespace LorreNor.Uc.Infrastructure.Layout.UI.About
{
    [SmartPart]
    internal sealed partial class AboutInfoPanel : UserControl
    {
        /// <summary>
        /// Both text boxes are created in the constructor rather than the designer. Dock Fill makes
        /// each one cover its whole tab page, so the grid bounds copied into them have no lasting
        /// effect.
        /// </summary>
        private readonly RichTextBox rtbVersion;
        private readonly RichTextBox rtbReadme;

        private ISubsystemManagerService subsystemManagerService;
        private IAboutInfoService aboutInfoService;
        private IUcMessageService messageService;
        private IInstrumentationService instrService;

        public AboutInfoPanel()
        {
            InitializeComponent();

            // The grid stays hidden for the panel's whole life. It serves only as the row store
            // that the plain-text builder reads, so it must still be filled on every refresh.
            grdAbout.Visible = false;

            rtbVersion = new RichTextBox
            {
                Font = new Font("Courier New", 8.0f),
                Bounds = grdAbout.Bounds,
                ReadOnly = true,
                WordWrap = false,
                BackColor = Color.White,
                BorderStyle = BorderStyle.None,
                Dock = DockStyle.Fill
            };
            tabPage1.Controls.Add(rtbVersion);

            rtbReadme = new RichTextBox
            {
                Font = new Font("Courier New", 8.0f),
                Bounds = grdAbout.Bounds,
                ReadOnly = true,
                WordWrap = false,
                BackColor = Color.White,
                BorderStyle = BorderStyle.None,
                Dock = DockStyle.Fill
            };
            tabPage2.Controls.Add(rtbReadme);

            Dock = DockStyle.Fill;
        }

        public event EventHandler OnClose;

        /// <summary>
        /// The object builder calls this when it builds the panel. The about-info service is
        /// fetched without requiring it, so it may be null. The refresh method checks for that and
        /// then leaves the version text empty.
        /// </summary>
        [InjectionMethod]
        public void Initialize(WorkItem workItem, ISubsystemManagerService pSubsystemManagerService, IUcMessageService pMessageService)
        {
            subsystemManagerService = pSubsystemManagerService;
            messageService = pMessageService;
            instrService = workItem.Services.Get<IInstrumentationService>();
            aboutInfoService = workItem.Services.Get<IAboutInfoService>(false);
        }

        #region Обработчики событий
        /// <summary>
        /// The content is rebuilt only when the panel turns visible, not when it hides. A failure
        /// is written to the instrumentation log with the exception attached. The user then sees an
        /// alert that puts the exception message between two line breaks.
        /// </summary>
        private void AboutInfoPanelVisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible)
                    RefreshAboutInfo();
            }
            catch (Exception exception)
            {
                IProfilingEntry profilingEntry = instrService.CreateProfilingEntry(
                    System.Diagnostics.TraceEventType.Error, 
                    0x0000000001,
                    "AboutInfoPanel-AboutInfoPanelVisibleChanged", 
                    0);

                profilingEntry.MessageText = "Ошибка при отображении окна 'О программе'";
                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Exception", exception);
                instrService.Write(profilingEntry);

                var messageInfo = new MessageInfoContext
                {
                    Category = MessageCategory.Error,
                    DisplayMode = MessageDisplayMode.ShowAlert,
                    Message = string.Format("Ошибка при отображении окна 'О программе':{1}{0}{1}Подробное описание см.в журнале профилирования",
                        exception.Message,
                        Environment.NewLine)
                };

                messageService.Show(messageInfo);
            }
        }

        #endregion

        #region Вспомогательные методы

        /// <summary>
        /// Flattens the groups into name/value rows. Each group gets a header row, and a blank row
        /// goes before every group but the first. For example, group A with item x and group B with
        /// items y and z give six rows: "A:", " - x:", "", "B:", " - y:", " - z:". An item whose
        /// info is null or whitespace shows a placeholder instead.
        /// </summary>
        private void RefreshAboutInfo()
        {
            var infoPairs = new List<FormatedItem>();

            List<AboutInfoGroup> infoGroups = aboutInfoService != null
                ? aboutInfoService.GetAboutInfo()
                : new List<AboutInfoGroup>();

            // The source is cleared first, so an empty group list leaves an empty grid, and the
            // plain text built below is then empty too.
            grdAbout.DataSource = null;
            grdAbout.DisplayLayout.Bands[0].ColHeadersVisible = false;

            var isFirstGroup = true;

            foreach (AboutInfoGroup infoGroup in infoGroups)
            {
                if (!isFirstGroup)
                {
                    infoPairs.Add(new FormatedItem { Name = string.Empty, Value = string.Empty });
                }

                infoPairs.Add(new FormatedItem { Name = infoGroup.Name + ":", Value = string.Empty });

                foreach (AboutInfoItem infoItem in infoGroup.Items)
                {
                    string info = infoItem.Info;
                    if (string.IsNullOrWhiteSpace(info))
                        info = "<Не установлено>";

                    infoPairs.Add(new FormatedItem { Name = " - " + infoItem.Name + ":", Value = info });
                }

                isFirstGroup = false;
            }

            if (infoPairs.Count > 0)
            {
                grdAbout.DataSource = infoPairs;

                // Only the name column is sized to its widest text. The value column takes the
                // remaining width, because the layout resizes all columns to fit.
                grdAbout.DisplayLayout.Bands[0].Columns[0].Width =
                    grdAbout.DisplayLayout.Bands[0].Columns[0].CalculateAutoResizeWidth(
                        PerformAutoSizeType.AllRowsInBand, false);

                grdAbout.DisplayLayout.Bands[0].Columns[1].CellMultiLine = DefaultableBoolean.True;

                grdAbout.Refresh();
            }

            // This must come after the binding above, because the text is read from the grid's
            // rows.
            rtbVersion.Text = GetPlainTextAboutInfo();

            // A null service and an empty description both lead to the grey placeholder text.
            var readmeStr = aboutInfoService != null ? aboutInfoService.HotfixDescription : null;
            rtbReadme.Text = (string.IsNullOrEmpty(readmeStr)
                                  ? "Нет изменений для данной версии"
                                  : readmeStr);
            rtbReadme.ForeColor = string.IsNullOrEmpty(readmeStr)
                                      ? Color.LightSlateGray
                                      : SystemColors.ControlText;
        }

        #endregion

        /// <summary>
        /// Copying the delegate to a local keeps a handler that is removed between the null check
        /// and the call from causing a null reference.
        /// </summary>
        private void BtnOkClick(object sender, EventArgs e)
        {
            EventHandler handler = OnClose;
            if (handler != null)
                handler(this, new EventArgs());
        }

        #region Копирование в буффер

        /// <summary>
        /// Обработчик события - кнопка 'Копирование в буффер'
        /// </summary>
        /// <param name="sender">Объект, инициировавший событие</param>
        /// <param name="e">Параметры события</param>
        private void BtnCopyToClipboardClick(object sender, EventArgs e)
        {
            //Если нажат Control, то показываем отладочную информацию
            if ((ModifierKeys & Keys.Control) != 0)
            {
                // With Ctrl held, the button shows the service's raw user info in a message box
                // and copies nothing. Any exception thrown while getting that info is shown as
                // text in its place.
                string msg = "";

                //Выводим дополнительные отладочные поля
                try
                {
                    string t = aboutInfoService.GetRawUserInfo();
                    msg = t;
                }
                catch (Exception ex)
                {
                    msg = ex.ToString();
                }

                MessageBox.Show(msg, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            //А иначе - Копируем в буфер обена информацию о приложении
            try
            {
                // Empty text skips the clipboard entirely, since Clipboard.SetText throws on an
                // empty string. Clearing first keeps no earlier content alongside the new text.
                string str = GetPlainTextAboutInfo();

                if (!String.IsNullOrEmpty(str))
                {
                    Clipboard.Clear();
                    Clipboard.SetText(str);
                }
            }
            catch (Exception exception)
            {
                IProfilingEntry profilingEntry = instrService.CreateProfilingEntry(
                    System.Diagnostics.TraceEventType.Error, 
                    0x0000000001,
                    "AboutInfoPanel-AboutInfoPanelCopyToClipboard", 
                    0);

                profilingEntry.MessageText = "Ошибка при копировании в буфер информации 'О программе'";
                ProfilingEntryHelper.AddMonitoringItem(profilingEntry, "Exception", exception);
                instrService.Write(profilingEntry);

                var messageInfo = new MessageInfoContext
                {
                    Category = MessageCategory.Error,
                    DisplayMode = MessageDisplayMode.ShowAlert,
                    Message = string.Format("Ошибка при копировании в буфер информации 'О программе':{1}{0}{1}Подробное описание см.в журнале профилирования",
                        exception.Message,
                        Environment.NewLine)
                };

                messageService.Show(messageInfo);                
            }
        }

        #endregion

        #region Что то там

        /// <summary>
        /// Each grid row becomes one line: the name, then a space and the value only if the value
        /// is non-empty. So " - x:" with "1.0" gives " - x: 1.0", a group header gives "A:", and a
        /// separator row gives an empty line. An empty grid gives an empty string.
        /// </summary>
        private string GetPlainTextAboutInfo()
        {
            var sb = new StringBuilder();

            foreach (UltraGridRow row in grdAbout.Rows)
            {
                sb.Append(row.Cells["Name"].Text);
                string cellValue = row.Cells["Value"].Text;
                if (!String.IsNullOrEmpty(cellValue))
                    sb.Append(" " + cellValue);
                sb.Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        #endregion

        #region Nested type: FormatedItem

        /// <summary>
        /// The property names must match the grid columns "Name" and "Value" defined in the
        /// designer, since binding and the plain-text builder both look cells up by those keys.
        /// </summary>
        private class FormatedItem
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }

        #endregion
    }
}
