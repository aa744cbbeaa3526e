/*
 * A WinForms control for browsing and editing options: a tree of subsystems and their option
 * collections on the left, and on the right the selected collection's text, an editor for the
 * selected option hosted in editorPanel, and the option's description. The constructor registers
 * ribbon tools on the PresentationContext, then the container injects the services and the
 * presenter, whose setter asks it to load the collections. Each tree selection goes through
 * FillFieldsFromSelected, which picks, reuses or creates an editor, initializes it and sets which
 * ribbon buttons are enabled. Ribbon commands reach the handler methods, which commit, reset, read
 * or save through UpdateValue and the presenter. currentNode and optionValueEditor are shared by
 * these methods, and vsService must be injected before the first selection, because
 * FillFieldsFromSelected calls it without a null check.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Infrastructure.Interface.UI;
using JetBrains.Annotations;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;
using Infragistics.Win.Misc;
using LorreNor.Uc.Infrastructure.Layout.OptionsEditor;


namespace LorreNor.Uc.Infrastructure.Layout
{
	[SmartPart]
	internal class OptionsEditorLayout : UserControl
	{
		/// <summary>
		/// A new Guid is built from the same fixed string on each get, so every call returns an
		/// equal value.
		/// </summary>
		public static Guid OptionsEditorLayoutClassId
		{
			get
			{
				return new Guid("de23085c-49f8-439d-9122-d8787a7fd876");
			}
		}

		/// <summary>
		/// Last node selected in the tree. It is null until the first AfterSelect, and its type
		/// chooses the branch FillFieldsFromSelected takes.
		/// </summary>
		private TreeNode currentNode;

		/// <summary>
		/// Editor of the selected option node, or null for any other selection. UpdateValue writes
		/// only through this field.
		/// </summary>
		private IOptionValueEditor optionValueEditor;

		private OptionsEditorPresenter presenter;
		private readonly PresentationContext context;
		private UcRibbonButtonToolContext defButton;
		private UcRibbonButtonToolContext applyButton;
		private UcRibbonCheckButtonToolContext autoApplyButton;
		private UcRibbonButtonToolContext saveAllButton;
		private UcRibbonButtonToolContext readAllButton;
		private IUcVisualStatePrivateService vsService;
		private IUcMessageService messageService;

		/// <summary>
		/// context is stored before PrepareRibbonMenu, which reads it. The AfterSelect handler is
		/// hooked only after InitializeComponent has created optionsTreeView.
		/// </summary>
		public OptionsEditorLayout([NotNull] PresentationContext context)
		{
			if (context == null)
				throw new ArgumentNullException("context");

			this.context = context;
			currentNode = null;
			InitializeComponent();

			PrepareRibbonMenu();

			optionsTreeView.AfterSelect += OptionsTreeViewAfterSelect;
		}

		private void PrepareRibbonMenu()
		{
			context.ResourceManagerName = "RecourceManager: LorreNor.Uc.Infrastructure.Resources";

			// Each command string must match a CommandHandler attribute on this class.
			defButton = new UcRibbonButtonToolContext(context, "btn:Default", "command:UnifiedClient.CAI.Layout.OptionsDefault")
			{
				Text = "По умолчанию",
				SmallImageName = "Default14",
				LargeImageName = "Default24"
			};
			applyButton = new UcRibbonButtonToolContext(context, "btn:Apply", "command:UnifiedClient.CAI.Layout.OptionsApply")
			{
				Text = "Применить",
				SmallImageName = "Apply14",
				LargeImageName = "Apply24"
			};
			// Starts checked, so by default moving to another node commits the edit made in the
			// current editor.
			autoApplyButton = new UcRibbonCheckButtonToolContext(context, "btn:AtoApply", "command:UnifiedClient.CAI.Layout.OptionsAtoApply")
			{
				Text = "Авто Применить",
				Checked = true,
				SmallImageName = "AutoApply14",
				LargeImageName = "AutoApply24"
			};
			saveAllButton = new UcRibbonButtonToolContext(context, "btn:SaveAll", "command:UnifiedClient.CAI.Layout.OptionsSaveAll")
			{
				Text = "Сохранить",
				SmallImageName = "Save14",
				LargeImageName = "Save24"
			};
			readAllButton = new UcRibbonButtonToolContext(context, "btn:ReadAll", "command:UnifiedClient.CAI.Layout.OptionsReadAll")
			{
				Text = "Загрузить",
				SmallImageName = "Open14",
				LargeImageName = "Open24"
			};


			var tcOptions = new UcRibbonTabContext(context, "OptionsTab")
			{
				Text = "Настройка"
			};

			// Both groups get blank titles; the tools are told apart only by their own texts and
			// images.
			var groupAll = tcOptions.AddGroup("groupAll");
			groupAll.Text = "";
			var groupParam = tcOptions.AddGroup("groupParam");
			groupParam.Text = "";

			// Tools are linked to the buttons above by ItemName. IsFirstInGroup marks the first
			// tool of each group.
			groupAll.ToolList.AddRange(new[]{new UcRibbonToolInstanceSettings(saveAllButton.ItemName, UcRibbonToolSize.Large){IsFirstInGroup = true}, new UcRibbonToolInstanceSettings(readAllButton.ItemName, UcRibbonToolSize.Large)});
			groupParam.ToolList.AddRange(new[]{new UcRibbonToolInstanceSettings(defButton.ItemName, UcRibbonToolSize.Large){IsFirstInGroup = true},new UcRibbonToolInstanceSettings(autoApplyButton.ItemName, UcRibbonToolSize.Large), new UcRibbonToolInstanceSettings(applyButton.ItemName, UcRibbonToolSize.Large)});

			// The five tools and the tab are registered together, and the options tab becomes the
			// active ribbon tab.
			context.UiVisualizationCollection.AddRange(new VisualizationElementBase[]{defButton, applyButton, autoApplyButton, saveAllButton, readAllButton, tcOptions});
			context.ActiveMenuTab = tcOptions.ItemName;
		}

		/// <summary>
		/// Injected after construction, so the service is not available inside the constructor.
		/// </summary>
		[ServiceDependency]
		public IUcMessageService MessageService
		{
			get { return messageService; }
			set { messageService = value; }
		}

		[ServiceDependency]
		public IUcVisualStatePrivateService VsService
		{
			get { return vsService; }
			set { vsService = value; }
		}

		/// <summary>
		/// Takes one of three branches by node type: a collection node, an option node, or anything
		/// else (a plain subsystem root or null). autoUpdate decides whether the outgoing editor's
		/// value is committed first.
		/// </summary>
		private void FillFieldsFromSelected(bool autoUpdate)
		{
			// Pushes the outgoing editor's value into its option before the field is cleared,
			// because UpdateValue reads optionValueEditor.
			if (autoUpdate && optionValueEditor != null)
				UpdateValue();
			// The old editor is kept in ove so it can be reused. The field stays null unless an
			// option node is selected, so a later auto-apply never writes from a hidden editor.
			var ove = optionValueEditor;
			optionValueEditor = null;

			if (currentNode is OptionsDataContextBaseTreeNodeWrapper)
			{
				// The parent of a collection node is a subsystem root, so the label reads
				// "Subsystem/Collection", e.g. "Core/Network".
				collectionNameLabel.Text = string.Format("{0}/{1}", currentNode.Parent.Text, ((OptionsDataContextBaseTreeNodeWrapper) currentNode).Item.UfName);
				optionCollectionDescriptionRichTextBox.Text = ((OptionsDataContextBaseTreeNodeWrapper) currentNode).Item.Description;
				DescriptionTextBox.Text = "";
				optionNameLabel.Text = "";

				// The old editor is hidden but stays in editorPanel, so a later option of the same
				// editor type can reuse it.
				defButton.Enabled = false;
				applyButton.Enabled = false;
				if (ove != null)
					ove.Visible = false;
			}
			else if (currentNode is DefaultOptionItemAndKeyTreeNodeWrapper)
			{
				var parent = currentNode.Parent as OptionsDataContextBaseTreeNodeWrapper;
				if (parent != null)
					collectionNameLabel.Text = string.Format("{0}/{1}", currentNode.Parent.Parent.Text, parent.Item.UfName);
				var collection = currentNode.Parent as OptionsDataContextBaseTreeNodeWrapper;
				if (collection != null)
					optionCollectionDescriptionRichTextBox.Text = collection.Item.Description;
				// key picks the option inside the collection. obtainItem is the option's
				// definition, and item is the entry stored under that key in the collection's data
				// context.
				string key = ((DefaultOptionItemAndKeyTreeNodeWrapper) currentNode).Key;
				// Option nodes must sit directly under a collection node. These hard casts throw
				// for any other parent.
				var subsystemOptions = ((OptionsDataContextBaseTreeNodeWrapper) currentNode.Parent).Item;
				var obtainItem = ((DefaultOptionItemAndKeyTreeNodeWrapper) currentNode).Item;
				IDataContextItem item = ((OptionsDataContextBaseTreeNodeWrapper) currentNode.Parent).Item.GetItem(key);
				// The editor type is read from an "OptionEditor" lifetime policy on the option.
				// Its value must be a type name string, and any other value leaves control null
				// for the fallback below.
				IPolicyList<ILifetimePolicy> policy = obtainItem.Policy.Acquire<ILifetimePolicy>();
				ILifetimePolicy lifetimePolicy;
				Control control = null;
				if (policy.TryGet("OptionEditor", out lifetimePolicy))
				{
					var typeName = lifetimePolicy.GetValue() as string;
					if (typeName != null)
					{
						// An editor type name that cannot be resolved falls back to ValueEditor.
						Type t = (Type.GetType(typeName, false) ?? typeof(ValueEditor));
						// Reusing an editor of the same type keeps the panel contents and skips
						// the Clear below.
						if (ove != null && t == ove.GetType())
							control = (Control) ove;
						else
						{
							try
							{
								// The double as-cast yields null when the type is not both
								// IOptionValueEditor and Control. That null is caught by the check
								// below and replaced with a ValueEditor.
								control = Activator.CreateInstance(t) as IOptionValueEditor as Control;
							}
							catch
							{
								// Any failure while constructing the configured editor falls back
								// to ValueEditor.
								control = new ValueEditor();
							}
							editorPanel.ClientArea.Controls.Clear();
						}
					}
				}
				else
				{
					// With no editor policy, a previous ValueEditor (or a subclass of it) is
					// reused. Any other editor is replaced.
					if (ove != null && ove is ValueEditor)
						control = (Control) ove;
					else
					{
						control = new ValueEditor();
						editorPanel.ClientArea.Controls.Clear();
					}
				}
				// Last fallback, used when the policy's value was not a string or the created
				// object was not an editor control.
				if (control == null)
				{
					control = new ValueEditor();
					editorPanel.ClientArea.Controls.Clear();
				}
				// A reused editor is already in the panel and is not added again.
				if (!editorPanel.ClientArea.Controls.Contains(control))
				{
					try
					{
						editorPanel.ClientArea.SuspendLayout();
						editorPanel.SuspendLayout();
						Debug.Assert(control != null, "control != null");
						control.SuspendLayout();
						editorPanel.ClientArea.Controls.Add(control);
						// The panel is docked to the top, so the editor's own height sets the
						// panel height. It is read before Dock = Fill makes the editor follow the
						// panel.
						editorPanel.Height = control.Height;
						control.Dock = DockStyle.Fill;
						// Panel2MinSize only ever grows, so it keeps the widest minimum seen among
						// editors shown so far.
						if (splitContainer1.Panel2MinSize < control.MinimumSize.Width)
							splitContainer1.Panel2MinSize = control.MinimumSize.Width;
						control.ResumeLayout(false);
						control.PerformLayout();
					}
					finally
					{
						// Runs even if adding the editor throws, so the panel's layout is never
						// left suspended.
						editorPanel.ClientArea.ResumeLayout(false);
						editorPanel.ClientArea.PerformLayout();
						editorPanel.ResumeLayout(false);
					}
				}
				// control is non-null at this point and is either a ValueEditor or a type that
				// passed the IOptionValueEditor cast, so this cast succeeds.
				optionValueEditor = (IOptionValueEditor) control;
				IOptionValueEditor ckv = optionValueEditor;
				if (ckv != null)
				{
					// Needs presenter to be set. ResetValue then loads the editor's display from
					// the values just passed, which replaces any text left in a reused editor.
					ckv.Initialize(presenter.WorkItem, context, subsystemOptions, obtainItem, item);
					ckv.Visible = true;
					ckv.ResetValue();
				}

				DescriptionTextBox.Text = obtainItem.Description;
				optionNameLabel.Text = obtainItem.UfName;

				defButton.Enabled = true;
				applyButton.Enabled = true;
				// Overrides the line above: apply and auto-apply stay enabled only when the
				// option's editor settings allow reset.
				applyButton.Enabled = autoApplyButton.Enabled = obtainItem.EditorSettings.CanReset;
			}
			else
			{
				// Subsystem roots and a null selection clear all text. Auto-apply's enabled state
				// is left as the last option node set it.
				collectionNameLabel.Text = "";
				optionCollectionDescriptionRichTextBox.Text = "";
				DescriptionTextBox.Text = "";
				optionNameLabel.Text = "";

				defButton.Enabled = false;
				applyButton.Enabled = false;
			    if (ove != null)
			        ove.Visible = false;
			}

            // Refreshes the ribbon so the Enabled changes above become visible.
            vsService.DoRefreshVisualEnvironment(context.Id);
        }


		/// <summary>
		/// The container creates a new presenter and assigns it through this setter, which wires it
		/// to this view and loads the option collections.
		/// </summary>
		[CreateNew]
		public OptionsEditorPresenter Presenter
		{
			// View and Context are assigned before UpdateOptionsCollection, so that call can reach
			// both.
			set
			{
				presenter = value;
				presenter.View = this;
				presenter.Context = context;
				presenter.UpdateOptionsCollection();
			}
		}

		/// <summary>
		/// Adds only the subsystem and collection levels. Roots are plain TreeNode objects, so
		/// selecting one takes the last branch of FillFieldsFromSelected.
		/// </summary>
		public void RefreshData()
		{
			// Nodes are rebuilt as subsystem roots with collection children. BeginUpdate/EndUpdate
			// avoids a repaint for each added node.
			optionsTreeView.BeginUpdate();
			optionsTreeView.Nodes.Clear();
			foreach (var subsystemInfo in presenter.SubsystemInfoCollection)
			{
				var node = new TreeNode(presenter.GetSubsystemUfname(subsystemInfo));
				foreach (var info in presenter.SubsystemOptions(subsystemInfo))
				{
					node.Nodes.Add(new OptionsDataContextBaseTreeNodeWrapper(info));
				}
				optionsTreeView.Nodes.Add(node);
				node.Expand();
			}
			optionsTreeView.EndUpdate();
		}

		/// <summary>
		/// Runs for every selection, including a reselection caused by rebuilding the tree.
		/// </summary>
		private void OptionsTreeViewAfterSelect(object sender, TreeViewEventArgs e)
		{
			currentNode = e.Node;
			// Leaving an option commits its edited value only while auto-apply is checked.
			FillFieldsFromSelected(autoApplyButton.Checked);
		}

		/// <summary>
		/// Bound to the Apply command; passing true commits even when auto-apply is unchecked.
		/// </summary>
		[CommandHandler("command:UnifiedClient.CAI.Layout.OptionsApply")]
		public void SaveButtonClick(object sender, EventArgs e)
		{
			// Commits the current editor, then reloads the same node so the reused editor shows
			// the stored value.
			FillFieldsFromSelected(true);
		}

		/// <summary>
		/// Does nothing when no option node is selected, because optionValueEditor is null then.
		/// </summary>
		private void UpdateValue()
		{
			try
			{
				if (optionValueEditor != null)
					optionValueEditor.UpdateData();
			}
			catch (Exception exception)
			{
				// Only a FormatException is reported to the user. Any other exception from
				// UpdateData is swallowed and nothing is shown.
				if (exception is FormatException)
				{
					// The user sees an error message and the stored value stays as it was before
					// the edit.
					messageService.ShowError(new MessageInfoContext("Ошибка ввода опции", "При вводе значения опции была допущена ошибка. Значение не изменено."){DisplayMode = MessageDisplayMode.ShowMessage});
				}
			}
		}

        /// <summary>
        /// Only callable with an option node selected, because the button is disabled otherwise.
        /// Removing the key drops the stored value. The reload passes false so the editor's text is
        /// not written back over it.
        /// </summary>
        [CommandHandler("command:UnifiedClient.CAI.Layout.OptionsDefault")]
        public void ResetButtonClick(object sender, EventArgs e)
        {
        	string key = ((DefaultOptionItemAndKeyTreeNodeWrapper) currentNode).Key;
        	((OptionsDataContextBaseTreeNodeWrapper) currentNode.Parent).Item.Remove(key);
			FillFieldsFromSelected(false);
        }

        [CommandHandler("command:UnifiedClient.CAI.Layout.OptionsReadAll")]
        public void ReadAllClick(object sender, EventArgs e)
        {
        	// The reload calls ResetValue on the selected option's editor, so it shows the values
        	// the presenter has just read.
        	presenter.Read();
			// Passes false so a pending edit does not overwrite the values just read.
			FillFieldsFromSelected(false);
        }

        [CommandHandler("command:UnifiedClient.CAI.Layout.OptionsSaveAll")]
        public void SaveAllClick(object sender, EventArgs e)
        {
			// The pending edit is committed before saving even when auto-apply is off.
			UpdateValue();
        	// Save runs after UpdateValue even when UpdateValue reported a FormatException.
        	presenter.Save();
        }

		/// <summary>
		/// Standard designer container; InitializeComponent never assigns it here, so Dispose only
		/// passes through to the base class.
		/// </summary>
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. Panel2 children are added in reverse order of their place on screen,
		/// because WinForms docks the last-added control first: panel2 ends up at the top, and
		/// DescriptionTextBox fills whatever space is left. FixedPanel = Panel2 keeps the right
		/// side's width when the control is resized.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.splitContainer1 = new SplitContainer();
			this.optionsTreeView = new TreeView();
			this.panel1 = new Panel();
			this.OptionsCollectionLabel = new Label();
			this.DescriptionTextBox = new RichTextBox();
			this.panel3 = new Panel();
			this.label5 = new Label();
			this.splitter3 = new Splitter();
			this.editorPanel = new UltraPanel();
			this.panel4 = new Panel();
			this.optionNameLabel = new Label();
			this.OptionLabel = new Label();
			this.splitter1 = new Splitter();
			this.optionCollectionDescriptionRichTextBox = new RichTextBox();
			this.panel2 = new Panel();
			this.collectionNameLabel = new Label();
			this.label2 = new Label();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.editorPanel.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.BackColor = SystemColors.ButtonFace;
			this.splitContainer1.BorderStyle = BorderStyle.FixedSingle;
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel2;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.optionsTreeView);
			this.splitContainer1.Panel1.Controls.Add(this.panel1);
			this.splitContainer1.Panel1.RightToLeft = RightToLeft.No;
			this.splitContainer1.Panel2.BackColor = SystemColors.Control;
			this.splitContainer1.Panel2.Controls.Add(this.DescriptionTextBox);
			this.splitContainer1.Panel2.Controls.Add(this.panel3);
			this.splitContainer1.Panel2.Controls.Add(this.splitter3);
			this.splitContainer1.Panel2.Controls.Add(this.editorPanel);
			this.splitContainer1.Panel2.Controls.Add(this.panel4);
			this.splitContainer1.Panel2.Controls.Add(this.splitter1);
			this.splitContainer1.Panel2.Controls.Add(this.optionCollectionDescriptionRichTextBox);
			this.splitContainer1.Panel2.Controls.Add(this.panel2);
			this.splitContainer1.Panel2.RightToLeft = RightToLeft.No;
			this.splitContainer1.Size = new Size(488, 510);
			this.splitContainer1.SplitterDistance = 168;
			this.splitContainer1.TabIndex = 1;
			// 
			// optionsTreeView
			// 
			this.optionsTreeView.BorderStyle = BorderStyle.None;
			this.optionsTreeView.Dock = DockStyle.Fill;
			this.optionsTreeView.FullRowSelect = true;
			this.optionsTreeView.HideSelection = false;
			this.optionsTreeView.Indent = 32;
			this.optionsTreeView.Location = new Point(0, 14);
			this.optionsTreeView.Name = "optionsTreeView";
			this.optionsTreeView.ShowRootLines = false;
			this.optionsTreeView.Size = new Size(166, 494);
			this.optionsTreeView.TabIndex = 5;
			// 
			// panel1
			// 
			this.panel1.AutoSize = true;
			this.panel1.BackColor = SystemColors.GradientActiveCaption;
			this.panel1.Controls.Add(this.OptionsCollectionLabel);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(166, 14);
			this.panel1.TabIndex = 1;
			// 
			// OptionsCollectionLabel
			// 
			this.OptionsCollectionLabel.AutoSize = true;
			this.OptionsCollectionLabel.FlatStyle = FlatStyle.Flat;
			this.OptionsCollectionLabel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.OptionsCollectionLabel.ForeColor = SystemColors.HotTrack;
			this.OptionsCollectionLabel.Location = new Point(3, -1);
			this.OptionsCollectionLabel.Name = "OptionsCollectionLabel";
			this.OptionsCollectionLabel.Size = new Size(159, 15);
			this.OptionsCollectionLabel.TabIndex = 0;
			this.OptionsCollectionLabel.Text = "Настройки подсистем:";
			// 
			// DescriptionTextBox
			// 
			this.DescriptionTextBox.BackColor = SystemColors.Window;
			this.DescriptionTextBox.BorderStyle = BorderStyle.None;
			this.DescriptionTextBox.Dock = DockStyle.Fill;
			this.DescriptionTextBox.Location = new Point(0, 241);
			this.DescriptionTextBox.Name = "DescriptionTextBox";
			this.DescriptionTextBox.ReadOnly = true;
			this.DescriptionTextBox.Size = new Size(314, 267);
			this.DescriptionTextBox.TabIndex = 36;
			this.DescriptionTextBox.Text = "";
			// 
			// panel3
			// 
			this.panel3.AutoSize = true;
			this.panel3.BackColor = SystemColors.GradientActiveCaption;
			this.panel3.Controls.Add(this.label5);
			this.panel3.Dock = DockStyle.Top;
			this.panel3.Location = new Point(0, 228);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(314, 13);
			this.panel3.TabIndex = 35;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.FlatStyle = FlatStyle.Flat;
			this.label5.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.label5.ForeColor = SystemColors.HotTrack;
			this.label5.Location = new Point(3, -2);
			this.label5.Name = "label5";
			this.label5.Size = new Size(72, 15);
			this.label5.TabIndex = 2;
			this.label5.Text = "Описание";
			// 
			// splitter3
			// 
			this.splitter3.BackColor = SystemColors.Control;
			this.splitter3.Dock = DockStyle.Top;
			this.splitter3.Location = new Point(0, 223);
			this.splitter3.Name = "splitter3";
			this.splitter3.Size = new Size(314, 5);
			this.splitter3.TabIndex = 34;
			this.splitter3.TabStop = false;
			// 
			// editorPanel
			// 
			appearance1.BackColor = Color.White;
			this.editorPanel.Appearance = appearance1;
			this.editorPanel.Dock = DockStyle.Top;
			this.editorPanel.Location = new Point(0, 79);
			this.editorPanel.Name = "editorPanel";
			this.editorPanel.Size = new Size(314, 144);
			this.editorPanel.TabIndex = 26;
			// 
			// panel4
			// 
			this.panel4.AutoSize = true;
			this.panel4.BackColor = SystemColors.GradientActiveCaption;
			this.panel4.Controls.Add(this.optionNameLabel);
			this.panel4.Controls.Add(this.OptionLabel);
			this.panel4.Dock = DockStyle.Top;
			this.panel4.Location = new Point(0, 66);
			this.panel4.Name = "panel4";
			this.panel4.Size = new Size(314, 13);
			this.panel4.TabIndex = 25;
			// 
			// optionNameLabel
			// 
			this.optionNameLabel.AutoSize = true;
			this.optionNameLabel.FlatStyle = FlatStyle.Flat;
			this.optionNameLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.optionNameLabel.ForeColor = SystemColors.HotTrack;
			this.optionNameLabel.Location = new Point(92, 0);
			this.optionNameLabel.Name = "optionNameLabel";
			this.optionNameLabel.Size = new Size(71, 13);
			this.optionNameLabel.TabIndex = 2;
			this.optionNameLabel.Text = "Настройка";
			// 
			// OptionLabel
			// 
			this.OptionLabel.AutoSize = true;
			this.OptionLabel.FlatStyle = FlatStyle.Flat;
			this.OptionLabel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.OptionLabel.ForeColor = SystemColors.HotTrack;
			this.OptionLabel.Location = new Point(3, -2);
			this.OptionLabel.Name = "OptionLabel";
			this.OptionLabel.Size = new Size(83, 15);
			this.OptionLabel.TabIndex = 2;
			this.OptionLabel.Text = "Настройка:";
			// 
			// splitter1
			// 
			this.splitter1.BackColor = SystemColors.Control;
			this.splitter1.Dock = DockStyle.Top;
			this.splitter1.Location = new Point(0, 61);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new Size(314, 5);
			this.splitter1.TabIndex = 24;
			this.splitter1.TabStop = false;
			// 
			// optionCollectionDescriptionRichTextBox
			// 
			this.optionCollectionDescriptionRichTextBox.BackColor = SystemColors.Window;
			this.optionCollectionDescriptionRichTextBox.BorderStyle = BorderStyle.None;
			this.optionCollectionDescriptionRichTextBox.Dock = DockStyle.Top;
			this.optionCollectionDescriptionRichTextBox.Location = new Point(0, 14);
			this.optionCollectionDescriptionRichTextBox.Name = "optionCollectionDescriptionRichTextBox";
			this.optionCollectionDescriptionRichTextBox.Size = new Size(314, 47);
			this.optionCollectionDescriptionRichTextBox.TabIndex = 23;
			this.optionCollectionDescriptionRichTextBox.Text = "";
			// 
			// panel2
			// 
			this.panel2.AutoSize = true;
			this.panel2.BackColor = SystemColors.GradientActiveCaption;
			this.panel2.Controls.Add(this.collectionNameLabel);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Dock = DockStyle.Top;
			this.panel2.Location = new Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(314, 14);
			this.panel2.TabIndex = 22;
			// 
			// collectionNameLabel
			// 
			this.collectionNameLabel.AutoSize = true;
			this.collectionNameLabel.FlatStyle = FlatStyle.Flat;
			this.collectionNameLabel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.collectionNameLabel.ForeColor = SystemColors.HotTrack;
			this.collectionNameLabel.Location = new Point(92, 1);
			this.collectionNameLabel.Name = "collectionNameLabel";
			this.collectionNameLabel.Size = new Size(71, 13);
			this.collectionNameLabel.TabIndex = 3;
			this.collectionNameLabel.Text = "Настройка";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.FlatStyle = FlatStyle.Flat;
			this.label2.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
			this.label2.ForeColor = SystemColors.HotTrack;
			this.label2.Location = new Point(3, -1);
			this.label2.Name = "label2";
			this.label2.Size = new Size(83, 15);
			this.label2.TabIndex = 0;
			this.label2.Text = "Коллекция:";
			// 
			// OptionsEditorLayout
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.splitContainer1);
			this.MinimumSize = new Size(486, 395);
			this.Name = "OptionsEditorLayout";
			this.Size = new Size(488, 510);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.editorPanel.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Controls built by InitializeComponent. editorPanel hosts the option editor, and
		/// splitContainer1's Panel2MinSize is raised from the editors' minimum widths.
		/// </summary>
		private SplitContainer splitContainer1;
		private Panel panel1;
		private Label OptionsCollectionLabel;
		private Panel panel4;
		private Label OptionLabel;
		private Splitter splitter1;
		private RichTextBox optionCollectionDescriptionRichTextBox;
		private Panel panel2;
		private Label label2;
		private UltraPanel editorPanel;
		private Label optionNameLabel;
		private Label collectionNameLabel;
		private RichTextBox DescriptionTextBox;
		private Panel panel3;
		private Label label5;
		private Splitter splitter3;
		private TreeView optionsTreeView;
	}
}
