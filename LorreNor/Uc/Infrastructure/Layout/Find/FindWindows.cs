using System;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Layout.Find;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Layout
{
    /// <summary>
    /// Плавающее окно поиска главного окна. Показывается и прячется командой "Найти"
    /// (UcFindCommand, Ctrl+F); закрытие пользователем только прячет окно.
    /// </summary>
    internal partial class FindWindows : Form
    {
        private readonly Form parentForm;
        private FindView findView;

        public FindWindows(Form parentForm)
        {
            this.parentForm = parentForm;
            InitializeComponent();
        }

        /// <summary>
        /// Вызывается ObjectBuilder, когда окно добавлено в рабочий элемент: панель поиска
        /// строится в том же рабочем элементе и получает сервис поиска и презентер.
        /// </summary>
        [InjectionMethod]
        public void Initialize(WorkItem workItem)
        {
            findView = workItem.Items.AddNew<FindView>();
            findView.Dock = DockStyle.Fill;
            Controls.Add(findView);
        }

        [CommandHandler("command: UnifiedClient.CAI.Interface.UcFindCommand")]
        public void UcFindCommandHandler(object sender, EventArgs e)
        {
            if (Visible)
            {
                Activate();
            }
            else
            {
                // The window opens at the top right corner of the shell's client area.
                if (parentForm != null)
                {
                    var corner = parentForm.PointToScreen(new System.Drawing.Point(parentForm.ClientSize.Width - Width, 0));
                    Location = corner;
                }
                Show(parentForm);
            }
            findView?.ActivateFindTextField();
        }

        private void FindWindowsFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is turned into hiding, so the command can show the window
            // again; closes for other reasons go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Visible = false;
                e.Cancel = true;
            }
        }

        private void FindWindowsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Visible = false;
                e.Handled = true;
            }
        }
    }
}
