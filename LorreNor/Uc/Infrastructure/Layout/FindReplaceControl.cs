/*
 * A search bar that finds text across the sources of an injected search service and steps through
 * the matches one at a time. The constructor wires the text box, button and combo box events.
 * Initialize must run before any search, because FindNext reads searchService. lastResult is the
 * cursor between calls: while it is set, FindNext continues inside that match's source, and when
 * nothing is found it clears the cursor so the next search starts over.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Search;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Layout
{
  class FindReplaceControl : UserControl
  {
    private ISearchInternalService searchService;
    /// <summary>
    /// The current match. Editing the search text does not clear it, so a new query continues from
    /// the previous match position.
    /// </summary>
    private SearchResult lastResult;

    private UltraGroupBox backgroudBox;
    private UltraComboEditor providersUltraComboEditor;
    private UltraButton findNextUltraButton;
    private UltraTextEditor findUltraTextEditor;
    private UltraLabel ultraLabel2;
    private UltraLabel ultraLabel1;
    private IContainer components = null;

    public FindReplaceControl()
    {
      InitializeComponent();

      // The button stays disabled until the text box holds at least one character;
      // findUltraTextEditor_ValueChanged turns it on.
      findNextUltraButton.Enabled = false;

      // Replaces the six designer items with a single placeholder entry. FindNext never reads the
      // combo box selection.
      providersUltraComboEditor.Items.Clear();
      providersUltraComboEditor.Items.Add("(Все источники)");
      providersUltraComboEditor.SelectedIndex = 0;

      providersUltraComboEditor.BeforeDropDown += new System.ComponentModel.CancelEventHandler(providersUltraComboEditor_BeforeDropDown);
      providersUltraComboEditor.AfterCloseUp += new EventHandler(providersUltraComboEditor_AfterCloseUp);
      findUltraTextEditor.ValueChanged += new EventHandler(findUltraTextEditor_ValueChanged);
      findNextUltraButton.Click += new EventHandler(findNextUltraButton_Click);

      Enter += new EventHandler(FindReplaceControl_Enter);
      findUltraTextEditor.KeyPress += new KeyPressEventHandler(findUltraTextEditor_KeyPress);
    }

    [InjectionMethod]
    public void Initialize(ISearchInternalService searchService)
    {
      this.searchService = searchService;
    }

    public void ActivatedFindTextField()
    {
      ActiveControl = findUltraTextEditor;
      findUltraTextEditor.Focus();
      // Selecting the existing text lets typing replace the previous query.
      if (findUltraTextEditor.Text != null)
        findUltraTextEditor.SelectAll();
    }

    private void findUltraTextEditor_ValueChanged(object sender, EventArgs e)
    {
      findNextUltraButton.Enabled = findUltraTextEditor.Text.Length > 0;
    }

    private void findNextUltraButton_Click(object sender, EventArgs e)
    {
      FindNext();
      findNextUltraButton.Focus();
    }

    private void FindNext()
    {
      string text = findUltraTextEditor.Text;
      bool success = false;
      // Example with sources A, B, C and lastResult in B: A is skipped. If SearchNext fails in B,
      // the cursor clears and C gets SearchFirst. If C also fails, the next call starts from A.
      foreach (SearchSource source in searchService.Sources)
      {
        if (lastResult != null)
        {
          if (!ReferenceEquals(source, lastResult.Source))
            continue;

          success = searchService.SearchNext(lastResult, new SearchOptions {CaseSensitive = false, Direction = SearchDirectionOption.Down}, text, out lastResult);
          if (!success)
          {
            lastResult = null;
            continue;
          }
          break;
        }

        success = searchService.SearchFirst(source, new SearchOptions {CaseSensitive = false, Direction = SearchDirectionOption.Down}, text, out lastResult);
        if (success)
          break;
      }

      // A failed pass resets the cursor, and nothing gets focus.
      if (success)
        searchService.SetFocus(lastResult);
      else
        lastResult = null;
    }

    private void providersUltraComboEditor_AfterCloseUp(object sender, EventArgs e)
    {
      // Closing the list with nothing selected falls back to the placeholder.
      if (providersUltraComboEditor.SelectedItem == null)
        providersUltraComboEditor.SelectedIndex = 0;
    }

    private void providersUltraComboEditor_BeforeDropDown(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The list is rebuilt on each open, so it only ever shows the placeholder.
      providersUltraComboEditor.Items.Clear();
      providersUltraComboEditor.Items.Add("(Все источники)");
    }

    /// <summary>
    ///  Если контрол получает фокус устанавливаем курсор в текстовое поле
    /// </summary>
    private void FindReplaceControl_Enter(object sender, EventArgs e)
    {
      ActivatedFindTextField();
    }

    private void findUltraTextEditor_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter runs a search. Marking the key handled keeps it from reaching the editor.
      if (e.KeyChar == '\r')
      {
        FindNext();
        e.Handled = true;
      }
      findUltraTextEditor.Focus();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ValueListItem valueListItem1 = new ValueListItem();
      ValueListItem valueListItem2 = new ValueListItem();
      ValueListItem valueListItem3 = new ValueListItem();
      ValueListItem valueListItem4 = new ValueListItem();
      ValueListItem valueListItem5 = new ValueListItem();
      ValueListItem valueListItem6 = new ValueListItem();
      backgroudBox = new UltraGroupBox();
      ultraLabel2 = new UltraLabel();
      ultraLabel1 = new UltraLabel();
      providersUltraComboEditor = new UltraComboEditor();
      findNextUltraButton = new UltraButton();
      findUltraTextEditor = new UltraTextEditor();
      ((ISupportInitialize)backgroudBox).BeginInit();
      backgroudBox.SuspendLayout();
      ((ISupportInitialize)providersUltraComboEditor).BeginInit();
      ((ISupportInitialize)findUltraTextEditor).BeginInit();
      SuspendLayout();
      //
      // backgroudBox
      //
      backgroudBox.BorderStyle = GroupBoxBorderStyle.RectangularSolid;
      backgroudBox.Controls.Add(ultraLabel2);
      backgroudBox.Controls.Add(ultraLabel1);
      backgroudBox.Controls.Add(providersUltraComboEditor);
      backgroudBox.Controls.Add(findNextUltraButton);
      backgroudBox.Controls.Add(findUltraTextEditor);
      backgroudBox.Dock = DockStyle.Fill;
      backgroudBox.Location = new Point(0, 0);
      backgroudBox.Name = "backgroudBox";
      backgroudBox.Size = new Size(361, 67);
      backgroudBox.TabIndex = 7;
      //
      // ultraLabel2
      //
      ultraLabel2.AutoSize = true;
      ultraLabel2.Location = new Point(9, 41);
      ultraLabel2.Name = "ultraLabel2";
      ultraLabel2.Size = new Size(37, 14);
      ultraLabel2.TabIndex = 13;
      ultraLabel2.Text = "Текст:";
      //
      // ultraLabel1
      //
      ultraLabel1.AutoSize = true;
      ultraLabel1.Location = new Point(9, 11);
      ultraLabel1.Name = "ultraLabel1";
      ultraLabel1.Size = new Size(53, 14);
      ultraLabel1.TabIndex = 12;
      ultraLabel1.Text = "Искать в:";
      //
      // providersUltraComboEditor
      //
      providersUltraComboEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      providersUltraComboEditor.CheckedListSettings.CheckBoxStyle = CheckStyle.CheckBox;
      providersUltraComboEditor.DropDownStyle = DropDownStyle.DropDown;
      valueListItem1.DataValue = "ValueListItem0";
      valueListItem2.DataValue = "ValueListItem1";
      valueListItem3.DataValue = "ValueListItem2";
      valueListItem4.DataValue = "ValueListItem3";
      valueListItem5.DataValue = "ValueListItem4";
      valueListItem6.DataValue = "ValueListItem5";
      providersUltraComboEditor.Items.AddRange(new ValueListItem[] {valueListItem1, valueListItem2, valueListItem3, valueListItem4, valueListItem5, valueListItem6});
      providersUltraComboEditor.Location = new Point(76, 7);
      providersUltraComboEditor.Name = "providersUltraComboEditor";
      providersUltraComboEditor.Size = new Size(277, 21);
      providersUltraComboEditor.TabIndex = 2;
      //
      // findNextUltraButton
      //
      findNextUltraButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      findNextUltraButton.Location = new Point(298, 37);
      findNextUltraButton.Name = "findNextUltraButton";
      findNextUltraButton.Size = new Size(57, 21);
      findNextUltraButton.TabIndex = 1;
      findNextUltraButton.Text = "Найти";
      //
      // findUltraTextEditor
      //
      findUltraTextEditor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      findUltraTextEditor.Location = new Point(76, 37);
      findUltraTextEditor.Name = "findUltraTextEditor";
      findUltraTextEditor.Size = new Size(207, 21);
      findUltraTextEditor.TabIndex = 0;
      //
      // FindReplaceControl
      //
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      BackColor = SystemColors.ControlLightLight;
      Controls.Add(backgroudBox);
      Name = "FindReplaceControl";
      Size = new Size(361, 67);
      ((ISupportInitialize)backgroudBox).EndInit();
      backgroudBox.ResumeLayout(false);
      backgroudBox.PerformLayout();
      ((ISupportInitialize)providersUltraComboEditor).EndInit();
      ((ISupportInitialize)findUltraTextEditor).EndInit();
      ResumeLayout(false);
    }
  }
}
