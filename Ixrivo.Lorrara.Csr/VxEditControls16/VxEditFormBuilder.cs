/*
 * Builds registration-form content: a ready-made applicant list, and helpers that append tab pages
 * to a VxEditForm. Page adds each page after those already in the tab control, so pages appear in
 * call order after the main sheet.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;

namespace Ixrivo.Lorrara.Csr.VxEditControls16
{
    /// <summary>Заявитель: the applicants (GOtpr) of a legal entity: kind, person (FLObj/FL) and e-mail (FLObj/ContactObj/Contact).</summary>
    public class VxListZayavitel : VxEditListTable
    {
        public VxListZayavitel()
        {
            CSRRecordName = "GOtpr";
            CSRCaption = "Сведения о заявителе";
            // Num of each GOtpr record gets the record's 1-based position in the list.
            CSRAutoIncrementField = "Num";
            CanBeEmpty = false;
            Dock = DockStyle.Fill;
            var kind = new VxEditCase { CSRCaption = "Заявителем является", CSRRecordFieldName = "IdVidOtpr", CanBeEmpty = false, Dock = DockStyle.Top };
            kind.Items.AddRange(new[]
            {
                new ValueListItem { DataValue = 1m, DisplayText = "руководитель постоянно действующего исполнительного органа" },
                new ValueListItem { DataValue = 2m, DisplayText = "учредитель" },
                new ValueListItem { DataValue = 3m, DisplayText = "иное лицо, действующее на основании полномочия" },
            });
            // Blocks nest to mirror the record path: person → FL holds the INN and full name, and
            // person → ContactObj → Contact holds EMail.
            var person = new VxEditRecord { CSRCaption = "Сведения о физическом лице", CSRRecordName = "FLObj", CanBeEmpty = false, Dock = DockStyle.Top };
            var fl = new VxEditRecord { CSRCaptionInvisible = true, CSRRecordName = "FL", CanBeEmpty = false, Dock = DockStyle.Top };
            // Twelve-digit mask: a filled-in INN must have exactly 12 digits.
            fl.Controls.Add(new VxEditStringMask { CSRCaption = "ИНН", CSRRecordFieldName = "INN", InputMask = "nnnnnnnnnnnn", Mask = "nnnnnnnnnnnn", Dock = DockStyle.Top });
            fl.Controls.Add(new VxEditFIO { CSRCaption = "Фамилия, имя, отчество", CanBeEmpty = false, Dock = DockStyle.Top });
            var contactObj = new VxEditRecord { CSRCaptionInvisible = true, CSRRecordName = "ContactObj", Dock = DockStyle.Top };
            var contact = new VxEditRecord { CSRCaption = "Контактные данные", CSRRecordName = "Contact", Dock = DockStyle.Top };
            contact.Controls.Add(new VxEditString { CSRCaption = "Адрес электронной почты", CSRRecordFieldName = "EMail", CharacterCasing = CharacterCasing.Normal, Dock = DockStyle.Top });
            contactObj.Controls.Add(contact);
            person.Controls.Add(contactObj);
            // These controls are added without BringToFront, so a later Top-docked control sits
            // above an earlier one: FL shows above ContactObj, and kind above person.
            person.Controls.Add(fl);
            Panel.ClientArea.Controls.Add(person);
            Panel.ClientArea.Controls.Add(kind);
        }
    }

    /// <summary>Builds the pages of the registration forms.</summary>
    public static class VxEditFormBuilder
    {
        public static UltraTab Page(VxEditForm form, string text, Control content)
        {
            var page = new UltraTabPageControl();
            // The content fills the page whatever Dock it was built with.
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            form.tabControl.Controls.Add(page);
            var tab = new UltraTab { Text = text, TabPage = page };
            // The tab is tied to the page through TabPage; that page was already added to the tab
            // control's Controls above.
            form.tabControl.Tabs.AddRange(new[] { tab });
            return tab;
        }

        /// <summary>The documents and comment pages every form carries (PPDGR hides them).</summary>
        public static void DocumentAndCommentPages(VxEditForm form)
        {
            // Each of the two pages holds one block with one multi-line field, DocList or Comment.
            var docs = new VxEditRecord { CSRCaption = "Документы, представленные для регистрации" };
            docs.Controls.Add(new VxEditText { CSRCaption = "Перечень документов", CSRRecordFieldName = "DocList", Dock = DockStyle.Top });
            Page(form, "Документы", docs);
            var comment = new VxEditRecord { CSRCaption = "Комментарий" };
            comment.Controls.Add(new VxEditText { CSRCaption = "Комментарий", CSRRecordFieldName = "Comment", Dock = DockStyle.Top });
            Page(form, "Комментарий", comment);
        }
    }
}
