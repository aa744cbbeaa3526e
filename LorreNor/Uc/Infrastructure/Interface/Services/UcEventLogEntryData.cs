using System.Collections.Generic;
using System.Diagnostics;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Запись для регистрации в журнале событий Клиента мультиподсистем.
	/// </summary>
	public sealed class UcEventLogEntry
	{
		private readonly List<UcEventLogEntryParameter> parameters = new List<UcEventLogEntryParameter>();

		/// <summary>
		/// Показать пользователю сообщение о записи.
		/// </summary>
		public bool ShowMessage { get; set; }

		/// <summary>
		/// Имя контейнера окна.
		/// </summary>
		public string WindowName { get; set; }

		/// <summary>
		/// Идентификатор инстанса.
		/// </summary>
		public string ApplicationInstance { get; set; }

		/// <summary>
		/// Идентификатор функции (обязателен).
		/// </summary>
		public string ApplicationFunction { get; set; }

		/// <summary>
		/// Источник данных.
		/// </summary>
		public string DataSource { get; set; }

		/// <summary>
		/// Тип записи.
		/// </summary>
		public EventLogEntryType EntryType { get; set; }

		/// <summary>
		/// Уровень записи.
		/// </summary>
		public EventLogEntryLevel EntryLevel { get; set; }

		/// <summary>
		/// Категория.
		/// </summary>
		public string Category { get; set; }

		/// <summary>
		/// Сообщение (обязательно).
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Параметры записи.
		/// </summary>
		public IList<UcEventLogEntryParameter> Parameters
		{
			get { return parameters; }
		}

		/// <summary>
		/// Добавление параметров записи.
		/// </summary>
		public void AddParameters(params UcEventLogEntryParameter[] entryParameters)
		{
			if (entryParameters != null)
				parameters.AddRange(entryParameters);
		}
	}
}
