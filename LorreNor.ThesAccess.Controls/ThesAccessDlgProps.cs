/*
 * Holds the settings a dialog window is built from: its title, size, accept and cancel button
 * texts, whether several rows may be selected, and where it opens. A new instance starts with the
 * preset texts, a 384 by 397 size and a centred start. The copy constructor duplicates another
 * instance through its properties. The attributes on the properties feed a designer's property
 * grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LorreNor.ThesAccess.Controls
{
	/// <summary>
	/// Various properties for dialog windows.
	/// </summary>
	public class ThesAccessDlgProps
	{
		#region Data_members
		private const int DefaultDlgWidth = 384;
		private const int DefaultDlgHeigth = 397;
		private Size _wndSize;
		private const string cnstWindowText = "Справочник";
		private String _wndText = cnstWindowText;

		private const string cnstOkText = "Выбрать";
		private String _buttonOkText = cnstOkText;

		private const string cnstCancelText = "Закрыть";
		private String _buttonCancelText = cnstCancelText;

		private bool _multiRowSelect;
		private FormStartPosition _startPosition = FormStartPosition.CenterScreen;
		/// <summary>
		/// Stays at Point.Empty until set; Windows Forms uses a form's Location only when
		/// StartPosition is Manual.
		/// </summary>
		private Point _location;
		
		#endregion Data_members

		#region Methods
		public ThesAccessDlgProps()
		{
			// Only the size needs setting here, since the default Size struct would be 0 by 0.
			_wndSize = new Size(DefaultDlgWidth, DefaultDlgHeigth);
		}

		/// <summary>
		/// Copies the window text, size, button texts, MultiRowSelect, StartPosition and
		/// Location. Passing null throws NullReferenceException.
		/// </summary>
		public ThesAccessDlgProps(ThesAccessDlgProps other)
		{
			WindowText = other.WindowText;
			// Size and Point are structs and strings are immutable, so the copy shares no
			// changeable state with other.
			WindowSize = other.WindowSize;
			AcceptButtonText = other.AcceptButtonText;
			CancelButtonText = other.CancelButtonText;
			MultiRowSelect = other.MultiRowSelect;
			StartPosition = other.StartPosition;
			Location = other.Location;
		}

		#endregion Methods

		#region Properties
		/// <summary>
		/// With no DefaultValue attribute here, a designer serializes this text even when it
		/// matches the preset.
		/// </summary>
		[Description("Заголовок окна")]
		[Browsable(true)]
		public String WindowText
		{
			get { return _wndText; }
			set { _wndText = value; }
		}

		[Description("Текст кнопки выбора.")]
		[DefaultValue(cnstOkText)]
		[Browsable(true)]
		public String AcceptButtonText
		{
			get { return _buttonOkText; }
			set { _buttonOkText = value; }
		}

		[Description("Текст кнопки \"Отменить\".")]
		[DefaultValue(cnstCancelText)]
		[Browsable(true)]
		public String CancelButtonText
		{
			get { return _buttonCancelText; }
			set { _buttonCancelText = value; }
		}

		[Description("Установить\\Получить размер окна.")]
		[Browsable(true)]
		public Size WindowSize
		{
			get { return _wndSize; }
			set { _wndSize = value; }
		}

		[Description("Разрешено выбирать несколько строк одновременно?")]
		[DefaultValue(false)]
		[Browsable(true)]
		public bool MultiRowSelect
		{
			get { return _multiRowSelect; }
			set { _multiRowSelect = value; }
		}

		/// <summary>
		/// Without Description attributes, StartPosition and Location show in a property grid with
		/// no help text.
		/// </summary>
		public FormStartPosition StartPosition
		{
			get { return _startPosition; }
			set { _startPosition = value; }
		}

		public Point Location
		{
			get { return _location; }
			set { _location = value; }
		}
		#endregion Properties
	}
}
