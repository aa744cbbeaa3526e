namespace LorreNor.Uc.Infrastructure.Layout.UcEventLog
{
	partial class UcEventLogView
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label captionLabel;
		private System.Windows.Forms.DataGridView entriesGrid;
		private System.Windows.Forms.DataGridViewTextBoxColumn entryTimeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn entryTypeColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn subsystemColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn functionColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn windowColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn descriptionColumn;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.captionLabel = new System.Windows.Forms.Label();
			this.entriesGrid = new System.Windows.Forms.DataGridView();
			this.entryTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.entryTypeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.subsystemColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.functionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.windowColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.descriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			((System.ComponentModel.ISupportInitialize)(this.entriesGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// captionLabel
			// 
			this.captionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this.captionLabel.Name = "captionLabel";
			this.captionLabel.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.captionLabel.Size = new System.Drawing.Size(640, 24);
			this.captionLabel.TabIndex = 0;
			this.captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// entriesGrid
			// 
			this.entriesGrid.AllowUserToAddRows = false;
			this.entriesGrid.AllowUserToDeleteRows = false;
			this.entriesGrid.AutoGenerateColumns = false;
			this.entriesGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.entryTimeColumn,
				this.entryTypeColumn,
				this.subsystemColumn,
				this.functionColumn,
				this.windowColumn,
				this.descriptionColumn});
			this.entriesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.entriesGrid.Name = "entriesGrid";
			this.entriesGrid.ReadOnly = true;
			this.entriesGrid.RowHeadersVisible = false;
			this.entriesGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.entriesGrid.TabIndex = 1;
			// 
			// columns
			// 
			this.entryTimeColumn.DataPropertyName = "_EntryTime";
			this.entryTimeColumn.HeaderText = "Время";
			this.entryTimeColumn.Name = "entryTimeColumn";
			this.entryTimeColumn.Width = 130;
			this.entryTypeColumn.DataPropertyName = "UnifiedEntryType";
			this.entryTypeColumn.HeaderText = "Тип";
			this.entryTypeColumn.Name = "entryTypeColumn";
			this.entryTypeColumn.Width = 90;
			this.subsystemColumn.DataPropertyName = "UnifiedSubsystemInfo";
			this.subsystemColumn.HeaderText = "Подсистема";
			this.subsystemColumn.Name = "subsystemColumn";
			this.subsystemColumn.Width = 150;
			this.functionColumn.DataPropertyName = "ApplicationFunction";
			this.functionColumn.HeaderText = "Функция";
			this.functionColumn.Name = "functionColumn";
			this.functionColumn.Width = 180;
			this.windowColumn.DataPropertyName = "WindowName";
			this.windowColumn.HeaderText = "Окно";
			this.windowColumn.Name = "windowColumn";
			this.windowColumn.Width = 150;
			this.descriptionColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.descriptionColumn.DataPropertyName = "Description";
			this.descriptionColumn.HeaderText = "Сообщение";
			this.descriptionColumn.Name = "descriptionColumn";
			// 
			// UcEventLogView
			// 
			this.Controls.Add(this.entriesGrid);
			this.Controls.Add(this.captionLabel);
			this.Name = "UcEventLogView";
			this.Size = new System.Drawing.Size(640, 400);
			((System.ComponentModel.ISupportInitialize)(this.entriesGrid)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
