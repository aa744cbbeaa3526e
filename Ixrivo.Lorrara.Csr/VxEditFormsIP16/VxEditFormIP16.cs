/*
 * Builds the entry form for a sole trader. It sets the caption and form code on the main sheet and
 * adds a required person record with OGRNIP, INN and full name, plus a separate e-mail field. It
 * then adds the document and comment pages. The newIP flag decides which identifier the person
 * must give, and each small subclass only fixes its form code and caption.
 */
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.VxEditControls16;

namespace Ixrivo.Lorrara.Csr.VxEditFormsIP16
{
    /// <summary>
    /// A registration form of a sole trader (record IP: surname, name, patronymic, INN, OGRNIP) who
    /// files in person, with his e-mail; then the documents and the comment. A new trader needs his INN,
    /// a registered one his OGRNIP.
    /// </summary>
    public class VxEditFormIP16 : VxEditForm
    {
        /// <summary>
        /// With newIP true (R21001) the OGRNIP field is hidden and may be empty, while INN is
        /// required. With false, OGRNIP is shown and required and INN may be empty.
        /// </summary>
        public VxEditFormIP16(string formCode, string caption, bool newIP)
        {
            vxEditMainList.CSRCaption = caption;
            vxEditMainList.VxForm = "Форма " + formCode;
            var ip = new VxEditRecord { CSRCaption = "Сведения о физическом лице", CSRRecordName = "IP", CanBeEmpty = false, Dock = DockStyle.Top };
            ip.Controls.Add(new VxEditStringMask { CSRCaption = "ОГРНИП", CSRRecordFieldName = "OGRNIP", InputMask = "nnnnnnnnnnnnnnn", Mask = "nnnnnnnnnnnnnnn", CanBeEmpty = newIP, Visible = !newIP, Dock = DockStyle.Top });
            ip.Controls.Add(new VxEditStringMask { CSRCaption = "ИНН", CSRRecordFieldName = "INN", InputMask = "nnnnnnnnnnnn", Mask = "nnnnnnnnnnnn", CanBeEmpty = !newIP, Dock = DockStyle.Top });
            // Under WinForms Top docking a control added later stacks above the earlier ones, so
            // the name shows first, then INN, then OGRNIP.
            ip.Controls.Add(new VxEditFIO { CSRCaption = "Фамилия, имя, отчество", CanBeEmpty = false, Dock = DockStyle.Top });
            vxEditMainList.Panel.ClientArea.Controls.Add(new VxEditString { CSRCaption = "Адрес электронной почты", CSRRecordFieldName = "EMail", CharacterCasing = CharacterCasing.Normal, Dock = DockStyle.Top });
            // Added after the e-mail field, so the person record sits above it.
            vxEditMainList.Panel.ClientArea.Controls.Add(ip);
            VxEditFormBuilder.DocumentAndCommentPages(this);
        }
    }

    public class R21001 : VxEditFormIP16 { public R21001() : base("Р21001", "Заявление о государственной регистрации физического лица в качестве индивидуального предпринимателя", true) { } }
    public class R24001 : VxEditFormIP16 { public R24001() : base("Р24001", "Заявление о внесении изменений в сведения об индивидуальном предпринимателе, содержащиеся в ЕГРИП", false) { } }
    public class R24002 : VxEditFormIP16 { public R24002() : base("Р24002", "Заявление о внесении в ЕГРИП записи об исправлении технической ошибки", false) { } }
    public class R26001 : VxEditFormIP16 { public R26001() : base("Р26001", "Заявление о государственной регистрации прекращения физическим лицом деятельности\r\nв качестве индивидуального предпринимателя", false) { } }
    public class R26002 : VxEditFormIP16 { public R26002() : base("Р26002", "Заявление о государственной регистрации прекращения деятельности главы КФХ", false) { } }
}
