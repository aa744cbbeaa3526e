/*
 * Base form for editing a collection in a grid. The constructor lays out the toolbar, grid and
 * OK/Cancel buttons, calls PrepareDialog, converts each incoming TOuter into a TInner row of a
 * shared BindingList and binds that list to the grid. Subclasses supply the column setup, both
 * conversions and new rows. Add and Delete change the list and rebind it, and Value commits the
 * grid's pending edit and converts every row back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace LorreNor.ThesAccess.Library.Configuration
{
	/// <summary>
	/// Базовый диалог редактирования списка настроек элемента управления (времени разработки): таблица строк
	/// типа TInner, кнопки "Добавить"/"Удалить", "ОК"/"Отмена". Значение TOuter преобразуется в строки при
	/// открытии и обратно - в <see cref="Value"/>.
	/// </summary>
	public abstract class EditorBaseDialog<TInner, TOuter> : Form
		where TInner : class
	{
		protected readonly BindingList<TInner> _list = new BindingList<TInner>();
		protected readonly UltraGrid _grid;
		protected readonly ToolStrip _toolStrip;
		protected readonly ToolStripButton _tsbNew;
		protected readonly ToolStripButton _tsbDelete;
		protected readonly Button _btnOk;
		protected readonly Button _btnCancel;

		protected EditorBaseDialog(string caption, string pathToConfig, string namedConfig, string classifierName, ICollection<TOuter> value)
		{
			Text = caption;
			StartPosition = FormStartPosition.CenterParent;
			Width = 520;
			Height = 360;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;

			_tsbNew = new ToolStripButton("Добавить");
			_tsbDelete = new ToolStripButton("Удалить");
			_toolStrip = new ToolStrip(_tsbNew, _tsbDelete) { Dock = DockStyle.Top };
			_grid = new UltraGrid { Dock = DockStyle.Fill };

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
			_btnCancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
			_btnOk = new Button { Text = "ОК", DialogResult = DialogResult.OK };
			buttons.Controls.Add(_btnCancel);
			buttons.Controls.Add(_btnOk);
			AcceptButton = _btnOk;
			CancelButton = _btnCancel;

			// The grid is added first so it fills the space left once the toolbar and button
			// panel, added later, take their docked edges.
			Controls.Add(_grid);
			Controls.Add(_toolStrip);
			Controls.Add(buttons);

			_tsbNew.Click += OnNewClick;
			_tsbDelete.Click += OnDeleteClick;

			// Runs from the base constructor, before the subclass constructor body, so fields that
			// body sets are still unassigned here.
			PrepareDialog(pathToConfig, namedConfig, classifierName);

			if (value != null)
			{
				foreach (TOuter outer in value)
					_list.Add(ConvertOuterToInner(outer));
			}
			_grid.DataSource = _list;
		}

		/// <summary> Отредактированное значение </summary>
		public ICollection<TOuter> Value
		{
			get
			{
				// Commits the row being edited, so a cell value still in the editor is included;
				// each read builds a new list.
				_grid.PerformAction(UltraGridAction.CommitRow);
				return _list.Select(ConvertInnerToOuter).ToList();
			}
		}

		/// <summary> Настраивает колонки таблицы и кнопки </summary>
		protected abstract void PrepareDialog(string pathToConfig, string namedConfig, string classifierName);

		protected abstract TOuter ConvertInnerToOuter(TInner inner);

		protected abstract TInner ConvertOuterToInner(TOuter outer);

		/// <summary> Новая строка для кнопки "Добавить" (null - строка не добавляется) </summary>
		protected abstract TInner NewRow();

		private void OnNewClick(object sender, EventArgs e)
		{
			TInner row = NewRow();
			if (row == null)
				return;
			_list.Add(row);
			_grid.DataSource = _list;
		}

		private void OnDeleteClick(object sender, EventArgs e)
		{
			UltraGridRow active = _grid.ActiveRow;
			if (active == null)
				return;
			// Removes nothing if the row's object is not a TInner.
			_list.Remove(active.ListObject as TInner);
			_grid.DataSource = _list;
		}
	}
}
