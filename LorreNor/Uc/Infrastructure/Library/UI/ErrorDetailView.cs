/*
 * Shows an error dialog body: a system error icon, a fixed notice telling the user to contact an
 * administrator, and a collapsible, read-only plain-text section that holds the message text. The
 * constructor builds the controls and keeps the message context. The Load handler then copies the
 * caption to the host form, fixes its border and fills the details. The expand handlers work as a
 * pair: the changing handler records the section height and the changed handler grows or shrinks
 * the host form by the difference. OK closes the host form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace LorreNor.Uc.Infrastructure.Library.UI
{
    /// <summary>
    /// Сведения об ошибке.
    /// </summary>
    public class ErrorDetailView : UserControl
    {
        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ErrorDetailView"/>.
        /// </summary>
        /// <param name="message">Информация о сообщении.</param>
        public ErrorDetailView(MessageInfoContext message)
        {
            // Must run before the icon is set, because pictureBox is created here.
            InitializeComponent();
            this.message = message;

            pictureBox.Image = SystemIcons.Error.ToBitmap();
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            // With no host form, OK does nothing.
            var form = FindForm();
            form?.Close();
        }

        private void ErrorDetailViewLoad(object sender, EventArgs e)
        {
            var form = FindForm();
            if (form != null)
            {
                // An empty caption leaves the form's own title.
                if (!string.IsNullOrEmpty(message.Caption))
                    form.Text = message.Caption;
                // The user cannot resize the dialog; its height changes only when the details
                // section opens or closes.
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            // Fill lets the control follow the host form's height, so when the form grows by the
            // section's delta, the bottom-anchored OK button moves down with it.
            Dock = DockStyle.Fill;
            // The editor treats its value as plain text, so markup-like characters in the message
            // are shown literally.
            teDetails.Text = message.Message;
        }

        private void UltraExpandableGroupBox1ExpandedStateChanging(object sender, CancelEventArgs e)
        {
            // Remember the group box height before it expands or collapses, so the changed handler
            // can resize the host form by the difference.
            oldExpandableHeight = ultraExpandableGroupBox1.Height;
        }

        private void UltraExpandableGroupBox1ExpandedStateChanged(object sender, EventArgs e)
        {
            // The collapsed box is 19 high and expanded is 227, so expanding grows the form by 208
            // and collapsing shrinks it by 208.
            var delta = ultraExpandableGroupBox1.Height - oldExpandableHeight;
            var form = FindForm();
            if (form != null)
                form.Height += delta;
        }

        /// <summary>
        /// Очистка используемых ресурсов.
        /// </summary>
        /// <param name="disposing">Признак удаления управляемых ресурсов.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Вспомогательные методы

        /// <summary>
        /// Lays out a 351 by 139 control with the details section collapsed, and wires the Load, OK
        /// and expand handlers. Layout stays suspended while the children are added.
        /// </summary>
        private void InitializeComponent()
        {
            var appearance1 = new Infragistics.Win.Appearance();
            var appearance2 = new Infragistics.Win.Appearance();
            ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            pictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            ultraExpandableGroupBox1 = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            teDetails = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            btnOK = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).BeginInit();
            ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraExpandableGroupBox1).BeginInit();
            ultraExpandableGroupBox1.SuspendLayout();
            ultraExpandableGroupBoxPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            ultraGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
            ultraGroupBox1.Controls.Add(pictureBox);
            ultraGroupBox1.Controls.Add(ultraExpandableGroupBox1);
            ultraGroupBox1.Controls.Add(ultraLabel1);
            ultraGroupBox1.Controls.Add(btnOK);
            ultraGroupBox1.Dock = DockStyle.Fill;
            ultraGroupBox1.Location = new Point(0, 0);
            ultraGroupBox1.Name = "ultraGroupBox1";
            ultraGroupBox1.Size = new Size(351, 139);
            ultraGroupBox1.TabIndex = 0;
            // 
            // pictureBox
            // 
            appearance1.BorderColor = Color.Transparent;
            pictureBox.Appearance = appearance1;
            pictureBox.BackColor = Color.Transparent;
            pictureBox.BorderShadowColor = Color.Empty;
            pictureBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            pictureBox.ImageTransparentColor = Color.Transparent;
            pictureBox.Location = new Point(20, 15);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new Size(32, 32);
            pictureBox.TabIndex = 5;
            // 
            // ultraExpandableGroupBox1
            // 
            appearance2.ForeColorDisabled = SystemColors.ControlText;
            ultraExpandableGroupBox1.Appearance = appearance2;
            ultraExpandableGroupBox1.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularSolid;
            ultraExpandableGroupBox1.Controls.Add(ultraExpandableGroupBoxPanel1);
            ultraExpandableGroupBox1.Expanded = false;
            ultraExpandableGroupBox1.ExpandedSize = new Size(310, 227);
            ultraExpandableGroupBox1.HeaderBorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            ultraExpandableGroupBox1.Location = new Point(20, 61);
            ultraExpandableGroupBox1.Name = "ultraExpandableGroupBox1";
            ultraExpandableGroupBox1.Size = new Size(310, 19);
            ultraExpandableGroupBox1.TabIndex = 4;
            ultraExpandableGroupBox1.Text = " Краткое описание ситуации:";
            ultraExpandableGroupBox1.ExpandedStateChanged += UltraExpandableGroupBox1ExpandedStateChanged;
            ultraExpandableGroupBox1.ExpandedStateChanging += UltraExpandableGroupBox1ExpandedStateChanging;
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            ultraExpandableGroupBoxPanel1.Controls.Add(teDetails);
            ultraExpandableGroupBoxPanel1.Location = new Point(-10000, -10000);
            ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            ultraExpandableGroupBoxPanel1.Size = new Size(308, 207);
            ultraExpandableGroupBoxPanel1.TabIndex = 0;
            ultraExpandableGroupBoxPanel1.Visible = false;
            // 
            // teDetails
            // 
            teDetails.ContextMenuItems = FormattedTextMenuItems.Copy;
            teDetails.Dock = DockStyle.Fill;
            teDetails.Location = new Point(0, 0);
            teDetails.Name = "teDetails";
            teDetails.ReadOnly = true;
            teDetails.Size = new Size(308, 207);
            teDetails.TabIndex = 8;
            teDetails.TreatValueAs = TreatValueAs.PlainText;
            teDetails.Value = "";
            // 
            // ultraLabel1
            // 
            ultraLabel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            ultraLabel1.Location = new Point(58, 15);
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.Size = new Size(250, 40);
            ultraLabel1.TabIndex = 3;
            ultraLabel1.Text = "Возникла непредвиденная ситуация, обратитесь за помощью к администратору.";
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom;
            btnOK.Location = new Point(238, 103);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(92, 23);
            btnOK.TabIndex = 2;
            btnOK.Text = "ОК";
            btnOK.Click += BtnOkClick;
            // 
            // ErrorDetailView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ultraGroupBox1);
            Name = "ErrorDetailView";
            Size = new Size(351, 139);
            Load += ErrorDetailViewLoad;
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).EndInit();
            ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraExpandableGroupBox1).EndInit();
            ultraExpandableGroupBox1.ResumeLayout(false);
            ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion Вспомогательные методы

        #region Поля

        /// <summary>
        /// Must not be null; Load reads its Caption and Message.
        /// </summary>
        private readonly MessageInfoContext message;
        private IContainer components;
        /// <summary>
        /// Written only by the changing handler and read by the changed handler, so it is
        /// meaningful only between those two events.
        /// </summary>
        private int oldExpandableHeight;
        private UltraGroupBox ultraGroupBox1;
        private UltraButton btnOK;
        private UltraLabel ultraLabel1;
        private UltraExpandableGroupBox ultraExpandableGroupBox1;
        private UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private UltraPictureBox pictureBox;
        private UltraFormattedTextEditor teDetails;

        #endregion Поля
    }
}
