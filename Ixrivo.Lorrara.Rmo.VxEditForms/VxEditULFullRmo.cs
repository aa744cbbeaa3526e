/*
 * Acts as a composite editor for one legal-entity record: full and short name, OGRN, INN, email,
 * domain and site, each bound to a record field by the designer. Each property setter updates its
 * child editors, stores the value in its backing field, and then calls OnResize(null) to lay the
 * control out again.
 */
using Ixrivo.Lorrara.Csr.CsrValidate;
using Ixrivo.Lorrara.Csr.VxEditControls16;

namespace Ixrivo.Lorrara.Rmo.VxEditForms
{
    public partial class VxEditULFullRmo : VxEditRecord
    {
        /// <summary>
        /// The bool fields start true, matching the designer state: the OGRN and INN editors cannot
        /// be empty, and every editor is visible.
        /// </summary>
        bool _needOGRN = true;
        bool _showSiteAndDomen = true;
        bool _showName = true;
        bool _showINN = true;
        string _nameCaption = "Полное наименование на русском языке";
        bool _needINN = true;

        public VxEditULFullRmo()
        {
            InitializeComponent();
        }

        [ValidatorProperty]
        public bool NeedOGRN
        {
            set
            {
                // CanBeEmpty is the inverse, so NeedOGRN = true sets the OGRN editor's CanBeEmpty
                // to false.
                eOgrn.CanBeEmpty = !value;
                _needOGRN = value;
                // Assigning the property to itself runs its setter again with the unchanged value,
                // so whatever that setter derives is redone after this change.
                CSRCaptionPoint = CSRCaptionPoint;
                OnResize(null);
            }
            get { return _needOGRN; }
        }

        [ValidatorProperty]
        public bool ShowSiteAndDomen
        {
            set
            {
                // The domain and site editors are shown or hidden together, while the email editor
                // stays as it is.
                eDomen.Visible = value;
                eURL.Visible = value;
                _showSiteAndDomen = value;
                OnResize(null);
            }
            get { return _showSiteAndDomen; }
        }

        [ValidatorProperty]
        public bool ShowName
        {
            set
            {
                eNamep.Visible = value;
                eNameC.Visible = value;
                _showName = value;
                CSRCaptionPoint = CSRCaptionPoint;
                OnResize(null);
            }
            get { return _showName; }
        }

        [ValidatorProperty]
        public bool ShowINN
        {
            set
            {
                eInn.Visible = value;
                _showINN = value;
                CSRCaptionPoint = CSRCaptionPoint;
                OnResize(null);
            }
            get { return _showINN; }
        }

        /// <summary>
        /// Unlike the other properties, this one has no ValidatorProperty attribute, and it changes
        /// only the full-name caption.
        /// </summary>
        public string NameCaption
        {
            set
            {
                eNamep.CSRCaption = value;
                _nameCaption = value;
                CSRCaptionPoint = CSRCaptionPoint;
                OnResize(null);
            }
            get { return _nameCaption; }
        }

        [ValidatorProperty]
        public bool NeedINN
        {
            set
            {
                eInn.CanBeEmpty = !value;
                _needINN = value;
                CSRCaptionPoint = CSRCaptionPoint;
                OnResize(null);
            }
            get { return _needINN; }
        }
    }
}
