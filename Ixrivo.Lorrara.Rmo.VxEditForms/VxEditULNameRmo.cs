/*
 * Edits one record of type "CSRObjectMiner", named "ULObj", with three child editors bound to the
 * NameP, OGRN and INN fields. Each property setter changes one child control, stores the flag,
 * then assigns CSRCaptionPoint to itself, which re-runs the inherited setter, and finally calls
 * OnResize.
 */
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.CsrValidate;
using Ixrivo.Lorrara.Csr.VxEditControls16;

namespace Ixrivo.Lorrara.Rmo.VxEditForms {

    public partial class VxEditULNameRmo : VxEditRecord
    {
        /// <summary>
        /// These initial values are not pushed onto the child controls; a value reaches eNamep,
        /// eInn or eOgrn only when its setter runs.
        /// </summary>
        bool _needOGRN = true;
        bool _showName = true;
        bool _showINN = true;
        string _nameCaption = "Полное наименование на русском языке";
        bool _needINN = true;

        public VxEditULNameRmo()
        {
            InitializeComponent();
        }

        /// <summary>
        ///  Признак обязательности указания номера ОГРН для юридического лица
        /// </summary>
        [ValidatorProperty]
        public bool NeedOGRN
        {
            set
            {
                // A required field must not be empty, so the flag is inverted: NeedOGRN = true
                // gives eOgrn.CanBeEmpty = false.
                this.eOgrn.CanBeEmpty = !value;
                this._needOGRN = value;
                // Пересчёт нумерации полей при изменении параметров
                this.CSRCaptionPoint = this.CSRCaptionPoint;
                // Null event args are passed; this only re-runs layout after a field was shown,
                // hidden or changed.
                OnResize(null);
            }
            get { return (this._needOGRN); }
        }

        [ValidatorProperty]
        public bool ShowName
        {
            set
            {
                this.eNamep.Visible = value;
                this._showName = value;
                this.CSRCaptionPoint = this.CSRCaptionPoint;
                OnResize(null);
            }
            get { return (this._showName); }
        }

        [ValidatorProperty]
        public bool ShowINN
        {
            set
            {
                this.eInn.Visible = value;
                this._showINN = value;
                this.CSRCaptionPoint = this.CSRCaptionPoint;
                OnResize(null);
            }
            get { return (this._showINN); }
        }


        /// <summary>
        /// The getter returns the stored string, not eNamep.CSRCaption, so it may differ from the
        /// caption shown until this is first set.
        /// </summary>
        public string NameCaption
        {
            set
            {
                this.eNamep.CSRCaption = value;
                this._nameCaption = value;
                this.CSRCaptionPoint = this.CSRCaptionPoint;
                OnResize(null);
            }
            get { return (this._nameCaption); }
        }


        [ValidatorProperty]
        public bool NeedINN
        {
            set
            {
                this.eInn.CanBeEmpty = !value;
                this._needINN = value;
                this.CSRCaptionPoint = this.CSRCaptionPoint;
                OnResize(null);
            }
            get { return (this._needINN); }
        }
    }
}
