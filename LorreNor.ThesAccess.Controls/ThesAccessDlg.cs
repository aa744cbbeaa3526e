/*
 * Implements a modal picker form around a ThesAccessGrid. The caller constructs it, may set the
 * row locators, and then calls InitDialogWnd, which applies ThesAccessDlgProps and populates the
 * grid. Populating fires AfterPopulate, which refreshes the row count label. Clicking OK, or
 * double-clicking the active row in single-select mode, leads to SuccessClose. SuccessClose stores
 * the grid's selected rows, raises AfterSelectedItems and then sets DialogResult to OK, after
 * which SelectedItems() returns the stored rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorreNor.ThesAccess.Library.Configuration;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.ThesAccess.Controls
{
	/// <summary>
	/// Summary description for ThesAccessDlg.
	/// </summary>
	internal class ThesAccessDlg : Form
	{
		/// <summary>
		/// Guid.NewGuid runs once, during type initialization, so the value is fixed for the life
		/// of the process but differs from one run to the next.
		/// </summary>
		internal static readonly Guid SmartPartID = Guid.NewGuid();

		#region Data_members
		private UltraGroupBox ugbBackground;
		private UltraButton _btnCancel;
		private UltraButton _btnOk;
		private System.ComponentModel.IContainer components = null;
		private ThesAccessGrid _thesGrid;
		private ThesAccessDlgProps _dlgProps;
		private ICollection<IDataItem> _selectedRows;
		private UltraPanel ultraPanelCommand;
		private UltraPanel ultraPanel1;
		private UltraLabel _lblRowsCount;
		private IComparable<IDataItem> _activeRowLocator;
		private ICollection<IComparable<IDataItem>> _checkedRowsLocator;
		#endregion Data_members

		#region Events

		#region Delegates
		public delegate void SelectedItemEventHandler(object sender, SelectedItemEventArgs e);
		#endregion Delegates

		/// <summary>
		/// This is the backing delegate for the public AfterSelectedItems accessors. It stays null
		/// while no handler is attached.
		/// </summary>
		private event SelectedItemEventHandler _afterSelectedItems;
		#endregion Events

		#region Event_Handlers
		private void btnOK_Click(object sender, EventArgs e)
		{
			// The check is only for null; an empty selection collection still closes the dialog.
			if (_thesGrid.SelectedRows == null)
				ShowMessage("Необходимо выбрать запись справочника");
			else
				SuccessClose();
		}

		private void _thesGrid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
		{
			// Double-click confirms only in single-select mode and only for the active row, so in
			// multi-select mode it never closes the dialog.
			if (!_dlgProps.MultiRowSelect && e.Row != null && (e.Row == _thesGrid.ActiveRow))
				SuccessClose();
		}

		private void OnAfterGridPopulate(object sender, EventArgs e)
		{
			// This cast throws InvalidCastException if Rows is not a RowsCollection; a null Rows
			// clears the label.
			var rowCollection = (RowsCollection) _thesGrid.Rows;

			if (rowCollection == null)
				_lblRowsCount.Text = null;
			else
				_lblRowsCount.Text = String.Format("Всего строк: {0}", rowCollection.Count);
		}
		#endregion Event_Handlers

		#region Methods

		public ThesAccessDlg()
		{
			InitializeComponent();
			// Setting the field here keeps "no selection" the starting state. Only SuccessClose
			// assigns the field afterwards.
			_selectedRows = null;
		}


		/// <summary>
		/// Configures the form from dlgProps before populating the grid. Both arguments must be
		/// non-null, otherwise ArgumentNullException is thrown before any state changes.
		/// </summary>
		public void InitDialogWnd(ThesAccessDlgProps dlgProps, ThessAccessProperties thessAccessProperties)
		{
			if (dlgProps == null)
				throw new ArgumentNullException("dlgProps");
			if (thessAccessProperties == null)
				throw new ArgumentNullException("buttonThesAccess");
			_dlgProps = dlgProps;
			Text = _dlgProps.WindowText;
			Height = _dlgProps.WindowSize.Height;
			Width = _dlgProps.WindowSize.Width;
			// WinForms uses the Location set on the next line only when StartPosition is Manual.
			// With any other value the form places itself.
			StartPosition = _dlgProps.StartPosition;
			Location = _dlgProps.Location;
			// Null or empty button texts keep the designer captions rather than blanking the
			// buttons.
			if (!String.IsNullOrEmpty(_dlgProps.AcceptButtonText))
				_btnOk.Text = _dlgProps.AcceptButtonText;
			if (!String.IsNullOrEmpty(_dlgProps.CancelButtonText))
				_btnCancel.Text = _dlgProps.CancelButtonText;

			// The grid gets a new ThessAccessProperties built from the caller's instance, not the
			// caller's object itself.
			_thesGrid.ThesAccess = new ThessAccessProperties(thessAccessProperties);
			// The double-click handler also reads _dlgProps.MultiRowSelect, so the grid mode and
			// the confirm rule come from the same setting.
			_thesGrid.MultiRowSelect = _dlgProps.MultiRowSelect;
			// The handler is attached before Populate so the row count label is filled by the
			// first population.
			_thesGrid.AfterPopulate += OnAfterGridPopulate;

			_thesGrid.Populate();
		}

		[Browsable(false)]
		public ICollection<IDataItem> SelectedItems()
		{
			// Null until the user confirms; cancelling leaves it null.
			return _selectedRows;
		}

		public event SelectedItemEventHandler AfterSelectedItems
		{
			add
			{
				// A null handler is rejected here instead of being ignored by the delegate
				// combine.
				if (value == null)
					throw new ArgumentNullException("SelectedItems");
				_afterSelectedItems += value;
			}
			// Removing a handler that was never added leaves the delegate unchanged, so no null
			// check is needed here.
			remove { _afterSelectedItems -= value; }
		}

		[Browsable(false)]
		public IComparable<IDataItem> ActiveRowLocator
		{
			set
			{
				_activeRowLocator = value;
				// The value is stored in the field as well, and it is forwarded only if the grid
				// already exists.
				if (_thesGrid != null)
					_thesGrid.ActiveRowLocator = _activeRowLocator;
			}
		}

		[Browsable(false)]
		public ICollection<IComparable<IDataItem>> CheckedRowsLocator
		{
			set
			{
				_checkedRowsLocator = value;
				if (_thesGrid != null)
					_thesGrid.CheckedRowsLocator = _checkedRowsLocator;
			}
		}

		private void ShowMessage(String messageText)
		{
			// MessageBox.Show blocks until the user dismisses the box. The dialog stays open
			// afterwards, so the user can pick a row and retry.
			MessageBox.Show(messageText, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		private void SuccessClose()
		{
			// The selection is captured before the event fires, so handlers and SelectedItems()
			// see the same collection.
			_selectedRows = _thesGrid.SelectedRows;
			// Handlers run while the form is still open, before DialogResult is set. A handler
			// that throws therefore prevents the OK result.
			RaiseSelectedItem();
			// Setting DialogResult closes a modal form, so this is the last step.
			DialogResult = DialogResult.OK;
		}

		private void RaiseSelectedItem()
		{
			// The null check avoids a NullReferenceException when nobody has subscribed.
			if (_afterSelectedItems != null)
				_afterSelectedItems(this, new SelectedItemEventArgs(_selectedRows));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are disposed only on an explicit Dispose call, when disposing is true.
			// During finalization only the base class cleans up.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows_Form_Designer_generated_code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			this.ugbBackground = new Infragistics.Win.Misc.UltraGroupBox();
			this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
			this.ultraPanelCommand = new Infragistics.Win.Misc.UltraPanel();
			this._lblRowsCount = new Infragistics.Win.Misc.UltraLabel();
			this._thesGrid = new LorreNor.ThesAccess.Controls.ThesAccessGrid();
			this._btnCancel = new Infragistics.Win.Misc.UltraButton();
			this._btnOk = new Infragistics.Win.Misc.UltraButton();
			((System.ComponentModel.ISupportInitialize)(this.ugbBackground)).BeginInit();
			this.ugbBackground.SuspendLayout();
			this.ultraPanel1.ClientArea.SuspendLayout();
			this.ultraPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._thesGrid)).BeginInit();
			this.ultraPanelCommand.ClientArea.SuspendLayout();
			this.ultraPanelCommand.SuspendLayout();
			this.SuspendLayout();
			// 
			// ugbBackground
			// 
			this.ugbBackground.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RectangularFlatDoubleRaised;
			this.ugbBackground.Controls.Add(this.ultraPanel1);
			this.ugbBackground.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ugbBackground.Location = new System.Drawing.Point(0, 0);
			this.ugbBackground.Name = "ugbBackground";
			this.ugbBackground.Size = new System.Drawing.Size(425, 356);
			this.ugbBackground.TabIndex = 3;
			// 
			// ultraPanel1
			// 
			// 
			// ultraPanel1.ClientArea
			// 
			this.ultraPanel1.ClientArea.Controls.Add(this._thesGrid);
			this.ultraPanel1.ClientArea.Controls.Add(this.ultraPanelCommand);
			this.ultraPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraPanel1.Location = new System.Drawing.Point(1, 0);
			this.ultraPanel1.Name = "ultraPanel1";
			this.ultraPanel1.Size = new System.Drawing.Size(423, 355);
			this.ultraPanel1.TabIndex = 7;
			// 
			// ultraPanelCommand
			// 
			// 
			// ultraPanelCommand.ClientArea
			// 
			this.ultraPanelCommand.ClientArea.Controls.Add(this._lblRowsCount);
			this.ultraPanelCommand.ClientArea.Controls.Add(this._btnCancel);
			this.ultraPanelCommand.ClientArea.Controls.Add(this._btnOk);
			this.ultraPanelCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ultraPanelCommand.Location = new System.Drawing.Point(0, 322);
			this.ultraPanelCommand.Name = "ultraPanelCommand";
			this.ultraPanelCommand.Size = new System.Drawing.Size(423, 33);
			this.ultraPanelCommand.TabIndex = 6;
			// 
			// _lblRowsCount
			// 
			appearance13.TextVAlignAsString = "Middle";
			this._lblRowsCount.Appearance = appearance13;
			this._lblRowsCount.Location = new System.Drawing.Point(4, 4);
			this._lblRowsCount.Name = "_lblRowsCount";
			this._lblRowsCount.Size = new System.Drawing.Size(142, 23);
			this._lblRowsCount.TabIndex = 6;
			// 
			// _thesGrid
			// 
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this._thesGrid.DisplayLayout.Appearance = appearance1;
			this._thesGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
			this._thesGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this._thesGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this._thesGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this._thesGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this._thesGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this._thesGrid.DisplayLayout.GroupByBox.Hidden = true;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this._thesGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this._thesGrid.DisplayLayout.MaxColScrollRegions = 1;
			this._thesGrid.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this._thesGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this._thesGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this._thesGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
			this._thesGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
			this._thesGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this._thesGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
			this._thesGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
			this._thesGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this._thesGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this._thesGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this._thesGrid.DisplayLayout.Override.CellAppearance = appearance8;
			this._thesGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
			this._thesGrid.DisplayLayout.Override.CellPadding = 0;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			this._thesGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			appearance10.TextHAlignAsString = "Left";
			this._thesGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
			this._thesGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this._thesGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			this._thesGrid.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
			appearance11.BackColor = System.Drawing.SystemColors.Window;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			this._thesGrid.DisplayLayout.Override.RowAppearance = appearance11;
			this._thesGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this._thesGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
			this._thesGrid.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
			this._thesGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
			this._thesGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this._thesGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this._thesGrid.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this._thesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._thesGrid.Location = new System.Drawing.Point(0, 0);
			this._thesGrid.MultiRowSelect = false;
			this._thesGrid.Name = "_thesGrid";
			this._thesGrid.Size = new System.Drawing.Size(423, 322);
			this._thesGrid.TabIndex = 3;
			this._thesGrid.ThesAccess = null;
			this._thesGrid.DoubleClickRow += _thesGrid_DoubleClickRow;
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(298, 3);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(115, 27);
			this._btnCancel.TabIndex = 5;
			this._btnCancel.Text = "Закрыть";
			// 
			// _btnOk
			// 
			this._btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOk.Location = new System.Drawing.Point(180, 3);
			this._btnOk.Name = "_btnOk";
			this._btnOk.Size = new System.Drawing.Size(115, 27);
			this._btnOk.TabIndex = 4;
			this._btnOk.Text = "Выбрать";
			this._btnOk.Click += new EventHandler(btnOK_Click);
			// 
			// ThesAccessDlg
			// 
			this.AcceptButton = this._btnOk;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new Size(425, 356);
			this.Controls.Add(this.ugbBackground);
			this.MinimumSize = new Size(441, 394);
			this.Name = "ThesAccessDlg";
			((System.ComponentModel.ISupportInitialize)(this.ugbBackground)).EndInit();
			this.ugbBackground.ResumeLayout(false);
			this.ultraPanel1.ClientArea.ResumeLayout(false);
			this.ultraPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._thesGrid)).EndInit();
			this.ultraPanelCommand.ClientArea.ResumeLayout(false);
			this.ultraPanelCommand.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows_Form_Designer_generated_code
		#endregion Methods
	}
}
