using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace LorreNor.Uc.Infrastructure.Layout.UcEventLog
{
	/// <summary>
	/// Окно "Журнал сообщений": заголовок с источником записей и таблица записей журнала.
	/// Команды ленты (обновить, очистить, усечь, сохранить, загрузить) обрабатывает презентер.
	/// </summary>
	internal partial class UcEventLogView : UserControl, ISmartPartInfoProvider
	{
		/// <summary>
		/// Постоянный идентификатор окна журнала: по нему окно находится и активируется повторно.
		/// </summary>
		public static readonly Guid UcEventLogViewClassId = new Guid("5B1D9E62-0C8E-4F55-9C59-3A1F2E7D4C10");

		private readonly PresentationContext context;
		private UcEventLogPresenter presenter;

		public UcEventLogView(PresentationContext context)
		{
			this.context = context ?? throw new ArgumentNullException(nameof(context));
			InitializeComponent();
		}

		/// <summary>
		/// ObjectBuilder sets this after the constructor, so the context is already stored when it
		/// is handed to the presenter.
		/// </summary>
		[CreateNew]
		public UcEventLogPresenter Presenter
		{
			set
			{
				presenter = value;
				presenter.View = this;
				presenter.Context = context;
			}
		}

		/// <summary>
		/// Заголовок над таблицей (источник показанных записей).
		/// </summary>
		public void SetCaption(string caption)
		{
			captionLabel.Text = caption ?? string.Empty;
		}

		/// <summary>
		/// Показывает записи журнала, новые сверху.
		/// </summary>
		public void LoadEntries(List<UcEventLogEntryDataView> entries)
		{
			var rows = new List<UcEventLogEntryDataView>(entries ?? new List<UcEventLogEntryDataView>());
			rows.Sort((a, b) => b._EntryTime.CompareTo(a._EntryTime));
			entriesGrid.DataSource = null;
			entriesGrid.DataSource = rows;
		}

		/// <summary>
		/// Число показанных записей.
		/// </summary>
		internal int EntryCount
		{
			get { return entriesGrid.DataSource is List<UcEventLogEntryDataView> rows ? rows.Count : 0; }
		}

		/// <summary>
		/// Only a request for IWindowEventsSubscriber returns the presenter; any other type gets
		/// null.
		/// </summary>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			if (smartPartInfoType == typeof(IWindowEventsSubscriber))
				return presenter;
			return null;
		}
	}
}
