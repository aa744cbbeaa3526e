using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LorreNor.ThesAccess.Controls
{
  public class SelectedItemEventArgs : EventArgs
  {
    private ICollection<IDataItem> _items;

    public SelectedItemEventArgs( ICollection<IDataItem> items )
    {
      _items = items;
    }

    public ICollection<IDataItem> Items
    {
      get { return _items; }
      set { _items = value; }
    }
  }

  //пользовательский элемент управления на основе данного класса
  [ToolboxItem( true )]
  [Description( "Кнопка \"Lookup\" для доступа к справочникам кэшированной справочной информации." )]
  public class ThesAccessButton : Infragistics.Win.Misc.UltraButton
  {
    //подключение к БД
    private ThessAccessProperties _thesAccessProperties = new ThessAccessProperties();
    //путь к конфигурационному файлу
    private string _pathToConfig = string.Empty;
    //конфигурация окна выбора
    private ThesAccessDlgProps _dlgProps = new ThesAccessDlgProps();
    // активные строки (предоставляются клиентом)
    private IComparable<IDataItem> _activeRowLocator;
    // отмеченные строки (предоставляются клиентом)
    private ICollection<IComparable<IDataItem>> _checkedRowsLocator;

    private IContainer components = null;

    public ThesAccessButton()
    {
      InitializeComponent();
    }

    /// <summary>
    /// ThesAccess - содержит информацию о подключении к справочной БД
    /// </summary>
    public ThessAccessProperties ThesAccess
    {
      get { return _thesAccessProperties; }
    }

    [Browsable( false )]
    /// <summary>
    /// ThesAccessAppearance - содержит внешний вид и информацию о необходимых загрузках
    /// </summary>
    public ThesAccessDlgProps ThesAccessAppearance
    {
      get { return _dlgProps; }
      set { _dlgProps = value; }
    }

    #region Событие выбора записей

    public delegate void SelectedItemEventHandler( object sender, SelectedItemEventArgs e );

    [Category( "Action" )]
    [Description( "Событие выбора записи из справочника" )]
    /// <summary>
    /// События выбора записей
    /// </summary>
    public event SelectedItemEventHandler SelectedItems;

    #endregion

    #region Событие происходящее перед открытием окна справочника

    public delegate void BeforeOpenDialogEventHandler( object sender, EventArgs e );

    [Description( "Событие генерится перед открытием окна справочника" )]
    /// <summary>
    /// Событие, генерится перед открытием окна справочника
    /// </summary>
    public event BeforeOpenDialogEventHandler BeforeOpenDialog;

    #endregion


    /// <summary>
    /// BeforeOpenDialog fires first, so handlers can still change ThesAccessAppearance or the
    /// locators before the dialog reads them. SelectedItems fires while the dialog is open, and the
    /// base Click runs only after it closes.
    /// </summary>
    protected override void OnClick( EventArgs e )
    {
      RaiseEventBeforeOpenDialog();

      // A new dialog is created and disposed on every click, and its AfterSelectedItems
      // subscription goes away with it.
      using ( ThesAccessDlg dlg = new ThesAccessDlg() )
      {
        // The dialog is set up with the current dialog settings and connection data on every
        // click; nothing carries over from an earlier opening.
        dlg.InitDialogWnd( _dlgProps, ThesAccess );
        dlg.AfterSelectedItems += new ThesAccessDlg.SelectedItemEventHandler( OnSelectedItems );
        // Locators are passed as references, so the client's objects are used directly and may be
        // null when none were supplied.
        dlg.CheckedRowsLocator = _checkedRowsLocator;
        dlg.ActiveRowLocator = _activeRowLocator;

        dlg.ShowDialog();
      }

      base.OnClick( e );
    }

    /// <summary>
    /// The dialog's item collection is wrapped again so that subscribers see this button as the
    /// sender, not the dialog.
    /// </summary>
    private void OnSelectedItems( object sender, SelectedItemEventArgs e )
    {
      RaiseEventSelectedItems( e.Items );
    }

    private void RaiseEventBeforeOpenDialog()
    {
      // The handler receives null rather than EventArgs.Empty, so it must not dereference e.
      if ( BeforeOpenDialog != null )
        BeforeOpenDialog( this, null );
    }

    private void RaiseEventSelectedItems( ICollection<IDataItem> items )
    {
      // With no subscribers the selection is dropped; nothing stores it on the button.
      if ( SelectedItems != null )
        SelectedItems( this, new SelectedItemEventArgs( items ) );
    }

    /// <summary>
    /// ActiveRowLocator - объект предоставляемый клиентом, содержит значение по которому будет осуществляться поиск и выделение строки в модальном окне выбора справочных данных.
    /// </summary>
    [Browsable( false )]
    public IComparable<IDataItem> ActiveRowLocator
    {
      get { return _activeRowLocator; }
      set { _activeRowLocator = value; }
    }

    /// <summary>
    /// CheckedRowsLocator - объект предоставляемый клиентом, содержит значения по которым будет осуществляться поиск и выделение строк в модальном окне выбора справочных данных.
    /// </summary>
    [Browsable( false )]
    public ICollection<IComparable<IDataItem>> CheckedRowsLocator
    {
      get { return _checkedRowsLocator; }
      set { _checkedRowsLocator = value; }
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing && components != null )
        components.Dispose();

      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      components = new Container();
    }
  }
}
