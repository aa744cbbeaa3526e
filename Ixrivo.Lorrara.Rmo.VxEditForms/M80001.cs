/*
 * Builds the mining-infrastructure operator form under record OP. InitializeComponent creates four
 * list pages that share the form code and number their rows through Num. It also puts both a
 * sole-trader record and a legal-entity record on the main sheet. M80010 reuses the whole build,
 * then retitles it, adds the registry number and turns on the change block of the miner and
 * infrastructure pages.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Rmo.VxEditForms.FormList;

namespace Ixrivo.Lorrara.Rmo.VxEditForms
{
    /// <summary>
    /// Форма Р80001: заявление о внесении в реестр сведений об операторе майнинговой инфраструктуры.
    /// Binds to record "OP"; the main sheet holds the operator (sole trader or legal entity), the pages
    /// its miners (M80001Miner), infrastructure (M80001Infr), staff qualification (M80001Qa) and the
    /// applicant (VxListZayavitelM).
    /// </summary>
    public class M80001 : VxEditForm
    {
        protected M80001Miner m80001Miner1;
        protected M80001Infr m80001Infr1;
        protected M80001Qa m80001Qa1;
        protected VxListZayavitelM vxListZayavitelM1;
        protected VxEditRecord vxEditRecord1;
        protected VxEditULFullRmo vxEditULFullRmo1;

        public M80001()
        {
            InitializeComponent("Форма M80001", "Заявление о внесении в реестр сведений об операторе \r\nмайнинговой инфраструктуры");
        }

        /// <summary>
        /// Layout is suspended while pages and fields are added and resumed at the end, so the form
        /// lays out once.
        /// </summary>
        protected void InitializeComponent(string vxForm, string caption)
        {
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            this.m80001Miner1 = new M80001Miner { CSRAutoIncrementField = "Num", CSRisAutoDock = true, Dock = DockStyle.Fill, VxForm = vxForm };
            this.m80001Infr1 = new M80001Infr { CSRAutoIncrementField = "Num", CSRisAutoDock = true, Dock = DockStyle.Fill, VxForm = vxForm };
            this.m80001Qa1 = new M80001Qa { CSRAutoIncrementField = "Num", CSRisAutoDock = true, Dock = DockStyle.Fill, VxForm = vxForm };
            this.vxListZayavitelM1 = new VxListZayavitelM { CSRAutoIncrementField = "Num", CSRisAutoDock = true, Dock = DockStyle.Fill, VxForm = vxForm, ShowVid = true, CanBeEmpty = false };
            UltraTab[] tabs = {
                AddPage("Майнеры", this.m80001Miner1),
                AddPage("Инфраструктура", this.m80001Infr1),
                AddPage("Квалификация", this.m80001Qa1),
                AddPage("Заявитель", this.vxListZayavitelM1) };
            this.tabControl.Tabs.AddRange(tabs);
            this.tabControl.TabLayoutStyle = Infragistics.Win.UltraWinTabs.TabLayoutStyle.MultiRowAutoSize;
            // 
            // vxEditMainList: the operator, a sole trader (IP) or a legal entity (UL)
            // 
            this.vxEditRecord1 = new VxEditRecord { CSRCaption = "Сведения ИП", CSRRecordName = "IP", Colapsable = true, Dock = DockStyle.Top };
            this.vxEditRecord1.Controls.Add(new VxEditStringMask { CSRCaption = "ИНН", CSRRecordFieldName = "INN", InputMask = "nnnnnnnnnnnn", Mask = "nnnnnnnnnnnn", CanBeEmpty = false, Dock = DockStyle.Top });
            this.vxEditRecord1.Controls.Add(new VxEditStringMask { CSRCaption = "ОГРНИП", CSRRecordFieldName = "OGRNIP", InputMask = "nnnnnnnnnnnnnnn", Mask = "nnnnnnnnnnnnnnn", CanBeEmpty = false, Dock = DockStyle.Top });
            this.vxEditRecord1.Controls.Add(new VxEditString { CSRCaption = "Адрес электронной почты", CSRRecordFieldName = "Email", Dock = DockStyle.Top });
            this.vxEditRecord1.Controls.Add(new VxEditFIO { CSRCaption = "Фамилия, Имя, Отчество физического лица", CanBeEmpty = false, Dock = DockStyle.Top });
            this.vxEditULFullRmo1 = new VxEditULFullRmo { CSRCaption = "Сведения о юридическом лице", CSRRecordName = "UL", Dock = DockStyle.Top };
            this.vxEditULFullRmo1.NeedINN = true;
            this.vxEditULFullRmo1.NeedOGRN = true;
            this.vxEditMainList.Panel.ClientArea.Controls.Add(this.vxEditRecord1);
            this.vxEditMainList.Panel.ClientArea.Controls.Add(this.vxEditULFullRmo1);
            this.vxEditMainList.CSRCaption = caption;
            this.vxEditMainList.VxForm = vxForm;
            this.CSRRecordName = "OP";
            this.Name = "M80001";
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The page joins tabControl's Controls here, but its tab shows only once the caller adds
        /// it to Tabs.
        /// </summary>
        private UltraTab AddPage(string text, Control content)
        {
            var page = new UltraTabPageControl();
            page.Controls.Add(content);
            this.tabControl.Controls.Add(page);
            return new UltraTab { Text = text, TabPage = page };
        }
    }

    /// <summary>
    /// Форма Р80010: the change of an operator's entry; as M80001, with the registry number (Id) and the
    /// reason block of every page shown.
    /// </summary>
    public class M80010 : M80001
    {
        private VxEditString vxEditString1;

        public M80010()
        {
            // The base constructor has already run InitializeComponent, so these lines overwrite
            // the caption and form code on the main sheet only.
            this.vxEditMainList.VxForm = "Форма M80010";
            this.vxEditMainList.CSRCaption = "Заявление об изменении сведений об операторе \r\nмайнинговой инфраструктуры";
            this.vxEditString1 = new VxEditString { CSRCaption = "Регистрационный номер \r\nв реестре операторов", CSRRecordFieldName = "Id", CanBeEmpty = false, CharacterCasing = CharacterCasing.Upper, Dock = DockStyle.Top };
            this.vxEditMainList.Panel.ClientArea.Controls.Add(this.vxEditString1);
            this.m80001Miner1.ShowIzm = true;
            this.m80001Infr1.ShowIzm = true;
            this.Name = "M80010";
        }
    }
}
