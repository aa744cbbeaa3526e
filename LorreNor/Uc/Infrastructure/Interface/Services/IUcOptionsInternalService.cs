using System;
using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Хранилище настроек всех подсистем Клиента мультиподсистем.
	/// </summary>
	internal interface IUcOptionsInternalService
	{
		/// <summary>
		/// Добавление контекста настроек подсистемы.
		/// </summary>
		void AddDataContext(Guid internalSubsystemId, OptionsDataContextBase context);

		/// <summary>
		/// Получение контекста настроек подсистемы по имени.
		/// </summary>
		OptionsDataContextBase Get(Guid internalSubsystemId, string name);

		/// <summary>
		/// Получение контекста настроек подсистемы по имени.
		/// </summary>
		bool TryGet(Guid internalSubsystemId, string name, out OptionsDataContextBase options);

		/// <summary>
		/// Общее количество контекстов настроек.
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Количество контекстов настроек подсистемы.
		/// </summary>
		int GetCount(Guid internalSubsystemId);

		/// <summary>
		/// Контексты настроек подсистемы.
		/// </summary>
		IEnumerable<OptionsDataContextBase> GetAll(Guid internalSubsystemId);

		/// <summary>
		/// Все контексты настроек.
		/// </summary>
		IEnumerable<OptionsDataContextBase> GetAll();

		/// <summary>
		/// Сохранение всех настроек.
		/// </summary>
		void Save();

		/// <summary>
		/// Чтение всех настроек.
		/// </summary>
		void Read();

		/// <summary>
		/// Чтение настроек подсистемы.
		/// </summary>
		void Read(Guid internalSubsystemId);

		/// <summary>
		/// Сохранение настроек подсистемы.
		/// </summary>
		void Save(Guid internalSubsystemId);

		/// <summary>
		/// Чтение контекста настроек подсистемы.
		/// </summary>
		void Read(Guid internalSubsystemId, string name);

		/// <summary>
		/// Сохранение контекста настроек подсистемы.
		/// </summary>
		void Save(Guid internalSubsystemId, string name);

		/// <summary>
		/// Информация по подсистемам, имеющим настройки.
		/// </summary>
		IEnumerable<SubsystemInstanceInfoContext> SubsystemInfoContexts { get; }

		/// <summary>
		/// Контексты настроек подсистемы.
		/// </summary>
		IEnumerable<OptionsDataContextBase> GetAll(SubsystemInstanceInfoContext subsystemInstanceInfo);

		/// <summary>
		/// Наименование подсистемы для редактора настроек.
		/// </summary>
		string GetSubsystemSpecialUfName(SubsystemInstanceInfoContext subsystemInstanceInfo);
	}
}
