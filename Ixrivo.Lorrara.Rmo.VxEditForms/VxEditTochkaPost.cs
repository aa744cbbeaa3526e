/*
 * Builds an editing panel for one supply-point record with a name field, a masked power field, a
 * network-organization group and a reason/description group. ShowIzm and ShowPower toggle the
 * optional parts and then recompute layout.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Csr.CsrValidate;
using System;

namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
  /// <summary>
  /// Panel for one supply point record; child editors bind to record fields by their
  /// CSRRecordFieldName. The reason-and-description group starts hidden until ShowIzm is set.
  /// </summary>
  public class VxEditTochkaPost : VxEditRecord
  {
    private IContainer components;
    private ContextMenuStrip Menu1;
    public VxEditString vxEditString1;
    private bool _showIzm;
    private bool _showSex;
    private VxEditStringMask vxEditPower;
    private VxEditRecord vxEditRecord1;
    public VxEditString eDolgn;
    private VxEditStringMask vxEditINN;
    private VxEditRecord vxEditRecord8;
    private VxEditString vxEditString8;
    /// <summary>
    /// Offers three reasons with data values "1", "2" and "3", stored through the IdStatus field.
    /// </summary>
    private VxEditCase vxEditCase8;

    public VxEditTochkaPost() => this.InitializeComponent();

    [ValidatorProperty]
    public bool ShowIzm
    {
      set
      {
        this._showIzm = value;
        this.vxEditRecord8.Visible = value;
        // Re-run resize so the panel height follows the group that was just shown or hidden.
        this.OnResize((EventArgs) null);
      }
      get => this._showIzm;
    }

    [ValidatorProperty]
    public bool ShowPower
    {
      set
      {
        // ShowPower keeps its state in _showSex; the getter returns that field.
        this._showSex = value;
        this.vxEditPower.Visible = value;
        this.OnResize((EventArgs) null);
      }
      get => this._showSex;
    }

    public override bool UpdateControl()
    {
      // With GVxod null, no update is attempted and false is returned.
      return this.GVxod != null && base.UpdateControl();
    }

    protected override void Dispose(bool disposing)
    {
      // Menu1 was created inside components, so this call also releases the context menu.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Top-docked children stack by child index, so the SetChildIndex calls at the end decide the
    /// on-screen order of the groups.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = (IContainer) new System.ComponentModel.Container();
      Infragistics.Win.ValueListItem valueListItem0 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
      Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
      this.Menu1 = new ContextMenuStrip(this.components);
      this.vxEditString1 = new VxEditString();
      this.vxEditPower = new VxEditStringMask();
      this.vxEditRecord1 = new VxEditRecord();
      this.eDolgn = new VxEditString();
      this.vxEditINN = new VxEditStringMask();
      this.vxEditRecord8 = new VxEditRecord();
      this.vxEditString8 = new VxEditString();
      this.vxEditCase8 = new VxEditCase();
      this.vxEditRecord1.SuspendLayout();
      this.vxEditRecord8.SuspendLayout();
      this.SuspendLayout();
      this.checkBox1.Location = new System.Drawing.Point(7, 4);
      this.checkBox1.Margin = new Padding(5);
      this.lCaption.Font = new System.Drawing.Font("Arial Narrow", 9.75f);
      this.lCaption.Location = new System.Drawing.Point(22, 4);
      this.lCaption.Margin = new Padding(5, 0, 5, 0);
      this.lCaption.Size = new System.Drawing.Size(229, 16);
      this.lCaption.Text = "Сведения о точке поставки электроэрергии";
      this.lPoint.Margin = new Padding(1, 0, 5, 0);
      this.lPoint.Size = new System.Drawing.Size(0, 16);
      this.lPoint.Text = "";
      this.Menu1.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.Menu1.Name = "Menu1";
      this.Menu1.Size = new System.Drawing.Size(61, 4);
      this.vxEditString1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.vxEditString1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.vxEditString1.CanBeEmpty = false;
      this.vxEditString1.CharacterCasing = CharacterCasing.Normal;
      this.vxEditString1.CSRCaption = "Название точки ";
      this.vxEditString1.CSRCaptionInvisible = false;
      this.vxEditString1.CSRCaptionPoint = "";
      this.vxEditString1.CSRReadOnly = false;
      this.vxEditString1.CSRRecordFieldName = "NamePoint";
      this.vxEditString1.CSRRecordFilterByParent = false;
      this.vxEditString1.CSRRecordFilterByParent2 = false;
      this.vxEditString1.CSRRecordFilterField = "";
      this.vxEditString1.CSRRecordFilterField2 = "";
      this.vxEditString1.CSRRecordFilterValue1 = 0L;
      this.vxEditString1.CSRRecordFilterValue2 = "";
      this.vxEditString1.CSRRecordName = "";
      this.vxEditString1.CSRRecordType = "";
      this.vxEditString1.CSRScipGVxod = false;
      this.vxEditString1.CSRSkipValidate = false;
      this.vxEditString1.Dock = DockStyle.Top;
      this.vxEditString1.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      this.vxEditString1.Location = new System.Drawing.Point(4, 133);
      this.vxEditString1.Margin = new Padding(4);
      this.vxEditString1.MaxLen = (short) 255;
      this.vxEditString1.Name = "vxEditString1";
      this.vxEditString1.Size = new System.Drawing.Size(1386, 33);
      this.vxEditString1.TabIndex = 9;
      this.vxEditPower.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.vxEditPower.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.vxEditPower.CanBeEmpty = true;
      this.vxEditPower.CSRCaption = "Максимальная \r\nмощность (кВт)";
      this.vxEditPower.CSRCaptionInvisible = false;
      this.vxEditPower.CSRCaptionPoint = "";
      this.vxEditPower.CSRReadOnly = false;
      this.vxEditPower.CSRRecordFieldName = "Power";
      this.vxEditPower.CSRRecordFilterByParent = false;
      this.vxEditPower.CSRRecordFilterByParent2 = false;
      this.vxEditPower.CSRRecordFilterField = (string) null;
      this.vxEditPower.CSRRecordFilterField2 = "";
      this.vxEditPower.CSRRecordFilterValue1 = 0L;
      this.vxEditPower.CSRRecordFilterValue2 = "";
      this.vxEditPower.CSRRecordName = "";
      this.vxEditPower.CSRRecordType = (string) null;
      this.vxEditPower.CSRScipGVxod = false;
      this.vxEditPower.CSRSkipValidate = false;
      this.vxEditPower.Dock = DockStyle.Top;
      this.vxEditPower.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      this.vxEditPower.IncludeLiterals = true;
      this.vxEditPower.InputMask = "nnnnnn.nn";
      this.vxEditPower.Location = new System.Drawing.Point(4, 166);
      this.vxEditPower.Margin = new Padding(4);
      this.vxEditPower.Mask = "nnnnnn.nn";
      this.vxEditPower.Name = "vxEditPower";
      this.vxEditPower.Size = new System.Drawing.Size(1386, 38);
      this.vxEditPower.TabIndex = 10;
      this.vxEditPower.TextBoxLeft = 183;
      this.vxEditRecord1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.vxEditRecord1.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.vxEditRecord1.BoldChild = false;
      this.vxEditRecord1.CanBeEmpty = false;
      this.vxEditRecord1.Colapsable = false;
      this.vxEditRecord1.Colapsed = false;
      this.vxEditRecord1.Controls.Add((Control) this.eDolgn);
      this.vxEditRecord1.Controls.Add((Control) this.vxEditINN);
      this.vxEditRecord1.CSRAutoIncrementField = (string) null;
      this.vxEditRecord1.CSRCaption = "Сетевая организация";
      this.vxEditRecord1.CSRCaptionInvisible = false;
      this.vxEditRecord1.CSRCaptionPoint = "";
      this.vxEditRecord1.CSRCaptionPointSkip = true;
      this.vxEditRecord1.CSRCaptionPointStart = 0;
      this.vxEditRecord1.CSRReadOnly = false;
      this.vxEditRecord1.CSRRecordFilterByParent = false;
      this.vxEditRecord1.CSRRecordFilterByParent2 = false;
      this.vxEditRecord1.CSRRecordFilterField = "";
      this.vxEditRecord1.CSRRecordFilterField2 = "";
      this.vxEditRecord1.CSRRecordFilterValue1 = 0L;
      this.vxEditRecord1.CSRRecordFilterValue2 = (string) null;
      this.vxEditRecord1.CSRRecordName = "";
      this.vxEditRecord1.CSRRecordType = "";
      this.vxEditRecord1.CSRScipGVxod = false;
      this.vxEditRecord1.CSRSkipValidate = false;
      this.vxEditRecord1.Dock = DockStyle.Top;
      this.vxEditRecord1.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      this.vxEditRecord1.Location = new System.Drawing.Point(4, 204);
      this.vxEditRecord1.Margin = new Padding(4);
      this.vxEditRecord1.Name = "vxEditRecord1";
      this.vxEditRecord1.Size = new System.Drawing.Size(1386, 103);
      this.vxEditRecord1.TabIndex = 11;
      this.eDolgn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.eDolgn.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.eDolgn.CanBeEmpty = true;
      this.eDolgn.CharacterCasing = CharacterCasing.Upper;
      this.eDolgn.CSRCaption = "Наименование \r\nсетевой организации";
      this.eDolgn.CSRCaptionInvisible = false;
      this.eDolgn.CSRCaptionPoint = "";
      this.eDolgn.CSRReadOnly = false;
      this.eDolgn.CSRRecordFieldName = "NetWorkOrgName";
      this.eDolgn.CSRRecordFilterByParent = false;
      this.eDolgn.CSRRecordFilterByParent2 = false;
      this.eDolgn.CSRRecordFilterField = "";
      this.eDolgn.CSRRecordFilterField2 = "";
      this.eDolgn.CSRRecordFilterValue1 = 0L;
      this.eDolgn.CSRRecordFilterValue2 = "";
      this.eDolgn.CSRRecordName = "";
      this.eDolgn.CSRRecordType = "";
      this.eDolgn.CSRScipGVxod = false;
      this.eDolgn.CSRSkipValidate = false;
      this.eDolgn.Dock = DockStyle.Top;
      this.eDolgn.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      this.eDolgn.Location = new System.Drawing.Point(4, 55);
      this.eDolgn.Margin = new Padding(4);
      this.eDolgn.MaxLen = (short) 255;
      this.eDolgn.Name = "eDolgn";
      this.eDolgn.Size = new System.Drawing.Size(1382, 45);
      this.eDolgn.TabIndex = 10;
      this.vxEditINN.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.vxEditINN.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.vxEditINN.CanBeEmpty = true;
      this.vxEditINN.CSRCaption = "ОГРН сетевой организации";
      this.vxEditINN.CSRCaptionInvisible = false;
      this.vxEditINN.CSRCaptionPoint = "";
      this.vxEditINN.CSRReadOnly = false;
      this.vxEditINN.CSRRecordFieldName = "NetWorkOrgOGRN";
      this.vxEditINN.CSRRecordFilterByParent = false;
      this.vxEditINN.CSRRecordFilterByParent2 = false;
      this.vxEditINN.CSRRecordFilterField = "";
      this.vxEditINN.CSRRecordFilterField2 = "";
      this.vxEditINN.CSRRecordFilterValue1 = 0L;
      this.vxEditINN.CSRRecordFilterValue2 = "";
      this.vxEditINN.CSRRecordName = "";
      this.vxEditINN.CSRRecordType = (string) null;
      this.vxEditINN.CSRScipGVxod = false;
      this.vxEditINN.CSRSkipValidate = false;
      this.vxEditINN.Dock = DockStyle.Top;
      this.vxEditINN.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      this.vxEditINN.IncludeLiterals = true;
      this.vxEditINN.InputMask = "nnnnnnnnnnnnn";
      this.vxEditINN.Location = new System.Drawing.Point(4, 23);
      this.vxEditINN.Margin = new Padding(4);
      this.vxEditINN.Mask = "nnnnnnnnnnnnn";
      this.vxEditINN.Name = "vxEditINN";
      this.vxEditINN.Size = new System.Drawing.Size(1382, 32);
      this.vxEditINN.TabIndex = 9;
      this.vxEditINN.TextBoxLeft = 183;
      this.vxEditRecord8.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.vxEditRecord8.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.vxEditRecord8.BoldChild = false;
      this.vxEditRecord8.CanBeEmpty = true;
      this.vxEditRecord8.Colapsable = false;
      this.vxEditRecord8.Colapsed = false;
      this.vxEditRecord8.Controls.Add((Control) this.vxEditString8);
      this.vxEditRecord8.Controls.Add((Control) this.vxEditCase8);
      this.vxEditRecord8.CSRAutoIncrementField = (string) null;
      this.vxEditRecord8.CSRCaption = "";
      this.vxEditRecord8.CSRCaptionInvisible = false;
      this.vxEditRecord8.CSRCaptionPoint = "";
      this.vxEditRecord8.CSRCaptionPointSkip = false;
      this.vxEditRecord8.CSRCaptionPointStart = 0;
      this.vxEditRecord8.CSRReadOnly = false;
      this.vxEditRecord8.CSRRecordFilterByParent = false;
      this.vxEditRecord8.CSRRecordFilterByParent2 = false;
      this.vxEditRecord8.CSRRecordFilterField = "";
      this.vxEditRecord8.CSRRecordFilterField2 = "";
      this.vxEditRecord8.CSRRecordFilterValue1 = 0L;
      this.vxEditRecord8.CSRRecordFilterValue2 = (string) null;
      this.vxEditRecord8.CSRRecordName = "";
      this.vxEditRecord8.CSRRecordType = "";
      this.vxEditRecord8.CSRScipGVxod = false;
      this.vxEditRecord8.CSRSkipValidate = false;
      this.vxEditRecord8.Dock = DockStyle.Top;
      this.vxEditRecord8.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      this.vxEditRecord8.Location = new System.Drawing.Point(4, 23);
      this.vxEditRecord8.Margin = new Padding(4);
      this.vxEditRecord8.Name = "vxEditRecord8";
      this.vxEditRecord8.Size = new System.Drawing.Size(1386, 110);
      this.vxEditRecord8.TabIndex = 14;
      this.vxEditRecord8.Visible = false;
      this.vxEditString8.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.vxEditString8.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.vxEditString8.CanBeEmpty = false;
      this.vxEditString8.CharacterCasing = CharacterCasing.Upper;
      this.vxEditString8.CSRCaption = "Информация об имеющемся \r\nобъекте ";
      this.vxEditString8.CSRCaptionInvisible = false;
      this.vxEditString8.CSRCaptionPoint = "";
      this.vxEditString8.CSRReadOnly = true;
      this.vxEditString8.CSRRecordFieldName = "DescObjBef";
      this.vxEditString8.CSRRecordFilterByParent = false;
      this.vxEditString8.CSRRecordFilterByParent2 = false;
      this.vxEditString8.CSRRecordFilterField = "";
      this.vxEditString8.CSRRecordFilterField2 = "";
      this.vxEditString8.CSRRecordFilterValue1 = 0L;
      this.vxEditString8.CSRRecordFilterValue2 = (string) null;
      this.vxEditString8.CSRRecordName = "";
      this.vxEditString8.CSRRecordType = (string) null;
      this.vxEditString8.CSRScipGVxod = false;
      this.vxEditString8.CSRSkipValidate = false;
      this.vxEditString8.Dock = DockStyle.Top;
      this.vxEditString8.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      this.vxEditString8.Location = new System.Drawing.Point(1, 71);
      this.vxEditString8.Margin = new Padding(4);
      this.vxEditString8.MaxLen = (short) 0;
      this.vxEditString8.Name = "vxEditString8";
      this.vxEditString8.Size = new System.Drawing.Size(1385, 36);
      this.vxEditString8.TabIndex = 15;
      this.vxEditCase8.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.vxEditCase8.BackColor = System.Drawing.Color.FromArgb(230, 255, 230);
      this.vxEditCase8.CanBeEmpty = false;
      this.vxEditCase8.CheckedIndex = -1;
      this.vxEditCase8.CheckedNumHide = false;
      this.vxEditCase8.CSRCaption = "Причина внесения \r\nсведений";
      this.vxEditCase8.CSRCaptionInvisible = false;
      this.vxEditCase8.CSRCaptionPoint = "";
      this.vxEditCase8.CSRReadOnly = false;
      this.vxEditCase8.CSRRecordFieldName = "IdStatus";
      this.vxEditCase8.CSRRecordFilterByParent = false;
      this.vxEditCase8.CSRRecordFilterByParent2 = false;
      this.vxEditCase8.CSRRecordFilterField = "";
      this.vxEditCase8.CSRRecordFilterField2 = "";
      this.vxEditCase8.CSRRecordFilterValue1 = 0L;
      this.vxEditCase8.CSRRecordFilterValue2 = (string) null;
      this.vxEditCase8.CSRRecordName = "";
      this.vxEditCase8.CSRRecordType = (string) null;
      this.vxEditCase8.CSRScipGVxod = false;
      this.vxEditCase8.CSRSkipValidate = false;
      this.vxEditCase8.Dock = DockStyle.Top;
      this.vxEditCase8.Font = new System.Drawing.Font("Arial", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte) 204);
      valueListItem0.DataValue = (object) "1";
      valueListItem0.DisplayText = "1 - Новая запись";
      valueListItem1.DataValue = (object) "2";
      valueListItem1.DisplayText = "2 - Изменение ранее переданной записи";
      valueListItem2.DataValue = (object) "3";
      valueListItem2.DisplayText = "3 - Прекращение действия ранее переданной записи";
      this.vxEditCase8.Items.AddRange(new Infragistics.Win.ValueListItem[3]
      {
        valueListItem0,
        valueListItem1,
        valueListItem2
      });
      this.vxEditCase8.Location = new System.Drawing.Point(1, 1);
      this.vxEditCase8.Margin = new Padding(4);
      this.vxEditCase8.MaskDetermination = "";
      this.vxEditCase8.Name = "vxEditCase8";
      this.vxEditCase8.Size = new System.Drawing.Size(1385, 70);
      this.vxEditCase8.TabIndex = 14;
      this.AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
      this.Colapsable = true;
      this.Controls.Add((Control) this.vxEditRecord1);
      this.Controls.Add((Control) this.vxEditPower);
      this.Controls.Add((Control) this.vxEditString1);
      this.Controls.Add((Control) this.vxEditRecord8);
      this.CSRCaption = "Сведения о точке поставки электроэрергии";
      this.CSRCaptionPoint = "";
      this.CSRCaptionPointSkip = true;
      this.CSRRecordName = "PointAttach";
      this.CSRRecordType = "CSRObjectMiner";
      this.Margin = new Padding(5);
      this.Name = nameof (VxEditTochkaPost);
      this.Size = new System.Drawing.Size(1390, 310);
      this.Controls.SetChildIndex((Control) this.vxEditRecord8, 0);
      this.Controls.SetChildIndex((Control) this.vxEditString1, 0);
      this.Controls.SetChildIndex((Control) this.vxEditPower, 0);
      this.Controls.SetChildIndex((Control) this.checkBox1, 0);
      this.Controls.SetChildIndex((Control) this.lPoint, 0);
      this.Controls.SetChildIndex((Control) this.lCaption, 0);
      this.Controls.SetChildIndex((Control) this.vxEditRecord1, 0);
      this.vxEditRecord1.ResumeLayout(false);
      this.vxEditRecord1.PerformLayout();
      this.vxEditRecord8.ResumeLayout(false);
      this.vxEditRecord8.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
