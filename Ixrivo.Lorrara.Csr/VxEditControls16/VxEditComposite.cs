/*
 * Composite blocks that lay out fixed groups of field editors: full name, full name in two
 * scripts, identity document, birth details and citizenship. Each editor is bound by name to a
 * field of the record the block is bound to. Each block builds its editors in its constructor
 * through the VxEditFixedRecord helpers. Where a block overrides OnCanBeEmptyChanged, it passes
 * its own CanBeEmpty on to the editors or blocks that form the required core of the group. The
 * other editors keep their own setting.
 */
using System.Windows.Forms;
using Infragistics.Win;

namespace Ixrivo.Lorrara.Csr.VxEditControls16
{
    /// <summary>Blocks made of fixed fields of the record they are bound to.</summary>
    public abstract class VxEditFixedRecord : VxEditRecord
    {
        protected VxEditString AddString(string caption, string field, CharacterCasing casing = CharacterCasing.Upper)
        {
            // Casing defaults to upper, so letters typed into these fields are upper-cased unless
            // a caller passes another casing.
            var e = new VxEditString { CSRCaption = caption, CSRRecordFieldName = field, CharacterCasing = casing, Dock = DockStyle.Top };
            Controls.Add(e);
            // Top-docked controls lay out in reverse z-order, so moving each new control to the
            // front makes the fields run top to bottom in the order they are added. AddMask and
            // AddBlock do the same.
            e.BringToFront();
            return e;
        }

        protected VxEditStringMask AddMask(string caption, string field, string mask)
        {
            // One mask both limits typing (InputMask) and checks the value (Mask). For example,
            // "nn.nn.nnnn" allows ten characters and needs digits split by dots.
            var e = new VxEditStringMask { CSRCaption = caption, CSRRecordFieldName = field, InputMask = mask, Mask = mask, Dock = DockStyle.Top };
            Controls.Add(e);
            e.BringToFront();
            return e;
        }

        protected T AddBlock<T>(T block) where T : Control
        {
            block.Dock = DockStyle.Top;
            Controls.Add(block);
            block.BringToFront();
            return block;
        }
    }

    /// <summary>Фамилия, имя, отчество (FamFL, NameFL, OtchFL); a required FIO needs surname and name.</summary>
    public class VxEditFIO : VxEditFixedRecord
    {
        protected readonly VxEditString eFam, eName, eOtch;

        public VxEditFIO()
        {
            eFam = AddString("Фамилия", "FamFL");
            eName = AddString("Имя", "NameFL");
            eOtch = AddString("Отчество", "OtchFL");
            CSRCaptionPointSkip = true;
        }

        protected override void OnCanBeEmptyChanged()
        {
            // eFam is null until this constructor's body has run, and the guard skips that case.
            // Only surname and name follow CanBeEmpty, so the patronymic may stay empty on a
            // required block.
            if (eFam == null) return;
            eFam.CanBeEmpty = CanBeEmpty;
            eName.CanBeEmpty = CanBeEmpty;
        }
    }

    /// <summary>ФИО на русском (vxEditBase1) и латиницей (FamLat, NameLat, OtchLat).</summary>
    public class VxEditFIO16RL : VxEditFixedRecord
    {
        public VxEditFIO vxEditBase1;
        private readonly VxEditFixedRecord latin;

        public VxEditFIO16RL()
        {
            // Only the Russian block is kept where the override below reaches it; the Latin block
            // keeps its own CanBeEmpty.
            vxEditBase1 = AddBlock(new VxEditFIO { CSRCaption = "На русском языке" });
            latin = AddBlock(new LatinFio());
        }

        class LatinFio : VxEditFixedRecord
        {
            public LatinFio()
            {
                CSRCaption = "Латинскими буквами";
                AddString("Фамилия", "FamLat");
                AddString("Имя", "NameLat");
                AddString("Отчество", "OtchLat");
            }
        }

        protected override void OnCanBeEmptyChanged()
        {
            if (vxEditBase1 != null) vxEditBase1.CanBeEmpty = CanBeEmpty;
        }
    }

    /// <summary>Документ, удостоверяющий личность: kind code, series and number, date of issue, issuer.</summary>
    public class VxEditFLDoc : VxEditFixedRecord
    {
        private readonly VxEditStringMask eKind;
        private readonly VxEditString eNum;

        public VxEditFLDoc()
        {
            // Mask "nn": the kind code must be exactly two digits.
            eKind = AddMask("Код вида документа", "KodVidDok", "nn");
            eNum = AddString("Серия и номер", "DocSer");
            AddMask("Дата выдачи", "DtDok", "nn.nn.nnnn");
            AddString("Кем выдан", "KemVid");
        }

        protected override void OnCanBeEmptyChanged()
        {
            // Only the kind code and series/number follow CanBeEmpty; the date and the issuer keep
            // their own setting.
            if (eKind == null) return;
            eKind.CanBeEmpty = CanBeEmpty;
            eNum.CanBeEmpty = CanBeEmpty;
        }
    }

    /// <summary>Сведения о рождении: date (DtBirth) and place (MestoRozd).</summary>
    public class VxEditBirtday : VxEditFixedRecord
    {
        private readonly VxEditStringMask eDate;

        public VxEditBirtday()
        {
            eDate = AddMask("Дата рождения", "DtBirth", "nn.nn.nnnn");
            AddString("Место рождения", "MestoRozd");
        }

        protected override void OnCanBeEmptyChanged()
        {
            // Only the date follows CanBeEmpty; the place of birth does not.
            if (eDate != null) eDate.CanBeEmpty = CanBeEmpty;
        }
    }

    /// <summary>Гражданство: kind (IdCitizen: 1 РФ, 2 иностранное, 3 без гражданства) and country code (OKSM).</summary>
    public class VxEditCitizen16 : VxEditFixedRecord
    {
        private readonly VxEditCase eKind;

        public VxEditCitizen16()
        {
            // The items' DataValues are decimals. VxEditCase compares them with the record as
            // invariant-culture text, so IdCitizen holds "1", "2" or "3".
            eKind = AddBlock(new VxEditCase { CSRCaption = "Вид гражданства", CSRRecordFieldName = "IdCitizen" });
            eKind.Items.AddRange(new[]
            {
                new ValueListItem { DataValue = 1m, DisplayText = "гражданин РФ" },
                new ValueListItem { DataValue = 2m, DisplayText = "иностранный гражданин" },
                new ValueListItem { DataValue = 3m, DisplayText = "лицо без гражданства" },
            });
            // Mask "nnn": the country code must be exactly three digits.
            AddMask("Код страны (ОКСМ)", "OKSM", "nnn");
        }

        protected override void OnCanBeEmptyChanged()
        {
            if (eKind != null) eKind.CanBeEmpty = CanBeEmpty;
        }
    }
}
