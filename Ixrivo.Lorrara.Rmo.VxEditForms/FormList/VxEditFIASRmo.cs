/*
 * Builds an address editor bound to a record: one field per address part, a read-only one-line
 * address, and optional cadastral number and tax office code fields. Each part is registered in an
 * ordered list. Leaving any part's field calls ComposeText, which gathers the parts by name, has
 * the shared static FiasProcessor format them and stores the result in the address text field.
 * Nothing is composed until the processor is set and a record is bound.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonTaxServices.Classifiers.FIAS;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Csr.CsrValidate;

namespace Ixrivo.Lorrara.Rmo.VxEditForms.FormList
{
    /// <summary>
    /// Адрес по ФИАС: the parts of an address (Индекс ... Кварт) and its one-line text (АдрТекст), which
    /// the FIAS processor composes from the parts whenever one changes. ShowUch adds the land plot's
    /// cadastral number, ShowSounAdr the code of the tax office of the address.
    /// </summary>
    public class VxEditFIASRmo : VxEditRecord
    {
        /// <summary>The address processor of the program (set by the main window), or null.</summary>
        public static IFiasProcessor2 FiasProcessor;

        private bool _showSounAdr;
        private bool _showUch;
        protected VxEditString eAdrText;
        protected VxEditStringMask eRegion;
        protected VxEditString eCity;
        protected VxEditString eUch;
        protected VxEditStringMask eSoun;
        /// <summary>
        /// Ordered name-to-control pairs; the names become the dictionary keys handed to
        /// FormatAddress.
        /// </summary>
        private readonly List<KeyValuePair<string, Control>> parts = new List<KeyValuePair<string, Control>>();

        public VxEditFIASRmo()
        {
            AddPart("Индекс", AddMask("Почтовый индекс", "Индекс", "nnnnnn"));
            eRegion = AddMask("Код региона", "КодРегион", "nn");
            AddPart("КодРегион", eRegion);
            AddPart("Район", AddString("Район", "Район"));
            eCity = AddString("Город", "Город");
            AddPart("Город", eCity);
            AddPart("НаселПункт", AddString("Населенный пункт", "НаселПункт"));
            AddPart("Улица", AddString("Улица", "Улица"));
            AddPart("Дом", AddString("Дом", "Дом"));
            AddPart("Корпус", AddString("Корпус (строение)", "Корпус"));
            AddPart("Кварт", AddString("Квартира (офис)", "Кварт"));
            // Not a part: only ComposeText writes it, so it never triggers composition, and the
            // user cannot edit it.
            eAdrText = AddString("Адрес", "AdrText");
            eAdrText.CSRReadOnly = true;
            eUch = AddString("Кадастровый номер земельного участка", "KadNomUch");
            eSoun = AddMask("Код налогового органа по адресу", "SounAdr", "nnnn");
            // These setters touch eUch and eSoun, so they must run after both are created; both
            // optional fields start hidden.
            ShowUch = false;
            ShowSounAdr = false;
        }

        private VxEditString AddString(string caption, string field)
        {
            // BringToFront puts each new control at the front of the z-order. Under Top docking
            // that places it below those added before, so the fields show in the order they are
            // created.
            var e = new VxEditString { CSRCaption = caption, CSRRecordFieldName = field, CharacterCasing = CharacterCasing.Upper, Dock = DockStyle.Top };
            Controls.Add(e);
            e.BringToFront();
            return e;
        }

        private VxEditStringMask AddMask(string caption, string field, string mask)
        {
            var e = new VxEditStringMask { CSRCaption = caption, CSRRecordFieldName = field, InputMask = mask, Mask = mask, Dock = DockStyle.Top };
            Controls.Add(e);
            e.BringToFront();
            return e;
        }

        private void AddPart(string name, VxEditFieldControl e)
        {
            parts.Add(new KeyValuePair<string, Control>(name, e));
            // Leave fires whenever focus moves off the field, edited or not, so the text is
            // recomposed on every exit from a part.
            e.Leave += (s, a) => ComposeText();
        }

        /// <summary>Writes the one-line address from the parts on screen (when a processor is set).</summary>
        public void ComposeText()
        {
            // Without a processor or a bound record, the address text is left as it was.
            if (FiasProcessor == null || Record == null) return;
            var d = new Dictionary<string, string>();
            // The cast holds because AddPart only accepts VxEditFieldControl.
            foreach (var p in parts) d[p.Key] = ((VxEditFieldControl)p.Value).Value;
            eAdrText.Value = FiasProcessor.FormatAddress(d);
            eAdrText.SaveValue();
        }

        protected override void OnCanBeEmptyChanged()
        {
            // Covers calls made before the constructor has created the fields. The region
            // requirement follows the record's own, while the city stays optional in either case.
            if (eRegion == null) return;
            eRegion.CanBeEmpty = CanBeEmpty;
            eCity.CanBeEmpty = true;
        }

        [ValidatorProperty]
        public bool ShowSounAdr
        {
            get { return _showSounAdr; }
            set
            {
                _showSounAdr = value;
                eSoun.Visible = value;
                // Re-lays out the record so the shown or hidden field takes or frees its space.
                OnResize(null);
            }
        }

        [ValidatorProperty]
        public bool ShowUch
        {
            get { return _showUch; }
            set
            {
                _showUch = value;
                eUch.Visible = value;
                OnResize(null);
            }
        }
    }
}
