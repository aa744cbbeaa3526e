/*
 * Builds the entry form for a legal entity. The main sheet gets a required entity record with INN,
 * OGRN and full name, a second page holds the applicant list, and the document and comment pages
 * follow. The newUL flag switches the entity fields between two layouts: the creation case, where
 * only the name is asked for, and an existing entity, where INN and OGRN are shown and OGRN is
 * required. Each subclass fixes only its form code and caption.
 */
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.VxEditControls16;

namespace Ixrivo.Lorrara.Csr.VxEditFormsUL16
{
    /// <summary>
    /// A registration form of a legal entity: on the main sheet the entity (record UL: full name, OGRN,
    /// INN), then the applicants (UL/GOtpr), the documents and the comment. A new entity needs its
    /// name, a registered one its OGRN.
    /// </summary>
    public class VxEditFormUL16 : VxEditForm
    {
        /// <summary>
        /// Protected, so derived forms can reach the entity record once the base constructor has
        /// built it.
        /// </summary>
        protected readonly VxEditRecord recUL;

        public VxEditFormUL16(string formCode, string caption, bool newUL)
        {
            vxEditMainList.CSRCaption = caption;
            vxEditMainList.VxForm = "Форма " + formCode;
            recUL = new VxEditRecord { CSRCaption = "Сведения о юридическом лице", CSRRecordName = "UL", CanBeEmpty = false, Dock = DockStyle.Top };
            // INN gets no CanBeEmpty setting here, so it keeps the control's default; only its
            // visibility follows newUL.
            recUL.Controls.Add(new VxEditStringMask { CSRCaption = "ИНН", CSRRecordFieldName = "INN", InputMask = "nnnnnnnnnn", Mask = "nnnnnnnnnn", Visible = !newUL, Dock = DockStyle.Top });
            recUL.Controls.Add(new VxEditStringMask { CSRCaption = "ОГРН", CSRRecordFieldName = "OGRN", InputMask = "nnnnnnnnnnnnn", Mask = "nnnnnnnnnnnnn", CanBeEmpty = newUL, Visible = !newUL, Dock = DockStyle.Top });
            // For a new entity (newUL true) the upper-cased name is required, while INN and OGRN
            // are hidden and OGRN may be empty. For an existing one, OGRN is required and the name
            // may be empty. Added last, the name stacks above OGRN and INN under Top docking.
            recUL.Controls.Add(new VxEditString { CSRCaption = "Полное наименование", CSRRecordFieldName = "NameP", CanBeEmpty = !newUL, CharacterCasing = CharacterCasing.Upper, Dock = DockStyle.Top });
            vxEditMainList.Panel.ClientArea.Controls.Add(recUL);
            // The applicant list gets its own record under the same record name UL as the
            // main-sheet record. Its caption is hidden and it fills the page that
            // VxEditFormBuilder.Page gives it.
            var senders = new VxEditRecord { CSRCaptionInvisible = true, CSRRecordName = "UL", CanBeEmpty = false, Dock = DockStyle.Fill };
            senders.Controls.Add(new VxListZayavitel());
            VxEditFormBuilder.Page(this, "Заявитель", senders);
            VxEditFormBuilder.DocumentAndCommentPages(this);
        }
    }

    /// <summary>
    /// R11001 and R18002_22 pass true; every other form here passes false.
    /// </summary>
    public class R11001 : VxEditFormUL16 { public R11001() : base("Р11001", "Заявление о государственной регистрации юридического лица при создании", true) { } }
    public class R12016 : VxEditFormUL16 { public R12016() : base("Р12016", "Уведомление о ликвидации юридического лица", false) { } }
    public class R12003 : VxEditFormUL16 { public R12003() : base("Р12003", "Уведомление о реорганизации юридического лица", false) { } }
    public class R13014 : VxEditFormUL16 { public R13014() : base("Р13014", "Заявление о государственной регистрации изменений, вносимых в учредительный документ,\r\nи (или) о внесении изменений в сведения о юридическом лице, содержащиеся в ЕГРЮЛ", false) { } }
    public class R15001 : VxEditFormUL16 { public R15001() : base("Р15016", "Заявление (уведомление) о ликвидации юридического лица", false) { } }
    public class R16002 : VxEditFormUL16 { public R16002() : base("Р16002", "Заявление о прекращении деятельности унитарного предприятия (учреждения)", false) { } }
    public class R17001 : VxEditFormUL16 { public R17001() : base("Р17001", "Заявление о внесении в ЕГРЮЛ записи об исправлении технической ошибки", false) { } }
    public class R18002_22 : VxEditFormUL16 { public R18002_22() : base("Р18002", "Заявление о государственной регистрации юридического лица при реорганизации", true) { } }
    public class R18003 : VxEditFormUL16 { public R18003() : base("Р18003", "Заявление о переходе юридического лица на типовой устав", false) { } }
    public class R18004 : VxEditFormUL16 { public R18004() : base("Р18004", "Заявление о переходе юридического лица на собственный устав", false) { } }
    public class R19001 : VxEditFormUL16 { public R19001() : base("Р19001", "Заявление о внесении в ЕГРЮЛ сведений о юридическом лице", false) { } }
    public class R19002 : VxEditFormUL16 { public R19002() : base("Р19002", "Заявление об исключении сведений из ЕГРЮЛ", false) { } }
    public class R34001 : VxEditFormUL16 { public R34001() : base("Р34001", "Заявление о недостоверности сведений о юридическом лице", false) { } }
    public class R34002 : VxEditFormUL16 { public R34002() : base("Р34002", "Заявление физического лица о недостоверности сведений о нем в ЕГРЮЛ", false) { } }
    public class R38001 : VxEditFormUL16 { public R38001() : base("Р38001", "Возражение относительно предстоящего исключения юридического лица из ЕГРЮЛ", false) { } }

    /// <summary>Ликвидация в особом порядке: by the central bank (false) or by a municipal body (true).</summary>
    public class LikvidationSpecialOrder : VxEditFormUL16
    {
        /// <summary>
        /// municipal true gives form code МУ and the caption for a local body's decision; false
        /// gives ЦБ and the credit-organisation caption. Both use the existing-entity layout.
        /// </summary>
        public LikvidationSpecialOrder(bool municipal)
            : base(municipal ? "МУ" : "ЦБ", municipal ? "Сведения о ликвидации юридического лица по решению органа местного самоуправления" : "Сведения о ликвидации кредитной организации", false)
        {
        }
    }
}
