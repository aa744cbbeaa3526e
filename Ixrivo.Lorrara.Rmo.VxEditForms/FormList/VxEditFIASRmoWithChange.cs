/*
 * Extends the address editor with a block recording why the entry is sent: a required status code
 * and a description of the existing object. The block starts hidden and is shown or hidden through
 * ShowIzm.
 */
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Csr.CsrValidate;

namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
    /// <summary>
    /// Адрес по ФИАС with the reason block of a changed entry (Причина внесения сведений, Информация об
    /// имеющемся объекте), shown while ShowIzm is set, as on the other pages of the form.
    /// </summary>
    public class VxEditFIASRmoWithChange : VxEditFIASRmo
    {
        private bool _showIzm;
        private VxEditRecord vxEditRecord8;
        private VxEditString vxEditString8;
        private VxEditCase vxEditCase8;

        public VxEditFIASRmoWithChange()
        {
            vxEditRecord8 = new VxEditRecord { CSRCaption = "", Dock = DockStyle.Top };
            vxEditString8 = new VxEditString { CSRCaption = "Информация об имеющемся \r\nобъекте ", CSRRecordFieldName = "DescObjBef", Dock = DockStyle.Top };
            // IdStatus is required and takes 1 for a new entry, 2 for a change to a sent entry,
            // and 3 for ending one.
            vxEditCase8 = new VxEditCase { CSRCaption = "Причина внесения \r\nсведений", CSRRecordFieldName = "IdStatus", CanBeEmpty = false, Dock = DockStyle.Top };
            vxEditCase8.Items.AddRange(new Infragistics.Win.ValueListItem[] {
                new Infragistics.Win.ValueListItem { DataValue = "1", DisplayText = "1 - Новая запись" },
                new Infragistics.Win.ValueListItem { DataValue = "2", DisplayText = "2 - Изменение ранее переданной записи" },
                new Infragistics.Win.ValueListItem { DataValue = "3", DisplayText = "3 - Прекращение действия ранее переданной записи" }});
            vxEditRecord8.Controls.Add(vxEditString8);
            vxEditRecord8.Controls.Add(vxEditCase8);
            Controls.Add(vxEditRecord8);
            // The base constructor has already added the address fields. SendToBack moves this
            // block to the back of the z-order, which under Top docking puts it above all of them.
            vxEditRecord8.SendToBack();
            ShowIzm = false;
        }

        [ValidatorProperty]
        public bool ShowIzm
        {
            get { return _showIzm; }
            set
            {
                _showIzm = value;
                vxEditRecord8.Visible = value;
                OnResize(null);
            }
        }
    }
}
