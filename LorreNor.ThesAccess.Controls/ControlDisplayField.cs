using System;

namespace LorreNor.ThesAccess.Controls
{
    /// <summary>
    /// Provides a design-time class for ControlDisplayField control property.
    /// </summary>
    public class ControlDisplayField
    {
        #region Fields
        private string _propertyName;
        private string _columnCaption;
        /// <summary>
        /// No width is enforced here, so callers see whatever value was supplied, negative
        /// included.
        /// </summary>
        private int _columnWidth;
        private CaptionSource _captionSource;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDisplayField"/> class using data provided.
        /// </summary>
        /// <param name="propertyName">The name of the property within the displayfield object.</param>
        public ControlDisplayField(string propertyName)
            : this(propertyName, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDisplayField"/> class using the data provided.
        /// </summary>
        /// <param name="propertyName">The name of the property within the display field</param>
        /// <param name="columnCaption">The caption for the property/column</param>
        public ControlDisplayField(string propertyName, string columnCaption)
            : this(propertyName, columnCaption, 0)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDisplayField"/> class using the specified data.
        /// </summary>
        /// <param name="propertyName">The name of the property within the display field.</param>
        /// <param name="columnCaption">The caption for the property column.</param>
        /// <param name="columnWidth">A nb. specifiying the column width for the property column.</param>
        public ControlDisplayField(string propertyName, string columnCaption, int columnWidth)
            : this(propertyName, columnCaption, columnWidth, CaptionSource.Config)
        {

        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ControlDisplayField"/> class using the specified data.
        /// </summary>
        /// <param name="propertyName">The name of the property within the display field.</param>
        /// <param name="columnCaption">The caption for the property column.</param>
        /// <param name="columnWidth">A nb. specifiying the column width for the property column.</param>
        /// <param name="captionSource">The source of the caption for the property column.</param>
        internal ControlDisplayField(string propertyName, string columnCaption, int columnWidth, CaptionSource captionSource)
        {
            // Both null and empty names are rejected here, each with ArgumentNullException, so a
            // display field always starts with a property to bind to.
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException("propertyName");

            _propertyName = propertyName;
            // May be null, because the one-argument constructor passes null for the caption.
            _columnCaption = columnCaption;
            // Stored as given with no range check; the one- and two-argument constructors supply
            // 0.
            _columnWidth = columnWidth;
            // The public constructors always pass CaptionSource.Config; any other source can only
            // be set through the internal constructor or ColumnCaptionSource.
            _captionSource = captionSource;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of the property within the associated data object.
        /// </summary>
        /// <value>A <see cref="System.String"/> that contains the property name.</value>
        public string PropertyName
        {
            get { return _propertyName; }
            // This setter accepts any value, including null or empty, so the non-empty rule holds
            // only at construction.
            set { _propertyName = value; }
        }


        /// <summary>
        /// Gets or sets the column caption for the property definced in <see cref="PropertyName"/>
        /// </summary>
        /// <value>A <see cref="System.String"/> that contains a caption.</value>
        public string ColumnCaption
        {
            get { return _columnCaption; }
            set { _columnCaption = value; }
        }
        /// <summary>
        /// Gets or sets the column caption source of the property definced in <see cref="PropertyName"/>
        /// </summary>
        /// <value>A <see cref="CaptionSource"/>.</value>
        public CaptionSource ColumnCaptionSource
        {
            get { return _captionSource; }
            set { _captionSource = value; }
        }

        /// <summary>
        /// Gets or sets the column width for the property definced in <see cref="PropertyName"/>
        /// </summary>
        /// <value>A <see cref="System.Int32"/> that contains the column width.</value>
        public int ColumnWidth
        {
            get { return _columnWidth; }
            set { _columnWidth = value; }
        }
        #endregion
    }
}
