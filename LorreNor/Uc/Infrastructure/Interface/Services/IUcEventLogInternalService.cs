using System;
using System.Collections.Generic;
using System.IO;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Журнал событий Клиента мультиподсистем.
	/// </summary>
	internal interface IUcEventLogInternalService
	{
		/// <summary>
		/// Регистрирует событие в журнале.
		/// </summary>
		/// <param name="privateSubsystemId">Идентификатор подсистемы-инициатора (Guid.Empty - ядро).</param>
		/// <param name="entry">Запись журнала.</param>
		void RegisterEntry(Guid privateSubsystemId, UcEventLogEntry entry);

		/// <summary>
		/// Удаляет ранние записи при переполнении журнала.
		/// </summary>
		List<UcEventLogEntrySerializableData> Truncate();

		/// <summary>
		/// Очищает журнал.
		/// </summary>
		IEnumerable<UcEventLogEntrySerializableData> Clear();

		/// <summary>
		/// Возвращает копию записей журнала.
		/// </summary>
		IEnumerable<UcEventLogEntrySerializableData> GetEntries();

		/// <summary>
		/// Чтение записей из потока.
		/// </summary>
		IEnumerable<UcEventLogEntrySerializableData> ReadEntriesFromStream(StreamReader stream);

		/// <summary>
		/// Запись записей в поток.
		/// </summary>
		void WriteEntriesToStream(IEnumerable<UcEventLogEntrySerializableData> entries, StreamWriter stream);
	}
}
