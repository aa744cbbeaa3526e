using System;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Менеджер подсистем Клиента мультиподсистем: общая подсистема и виртуальные подсистемы.
	/// </summary>
	internal interface ISubsystemManagerService
	{
		/// <summary>
		/// Информация о Клиенте мультиподсистем.
		/// </summary>
		UnifiedClientInfo UnifiedClientInfo { get; }

		/// <summary>
		/// Запрос обновления пользовательских задач общей подсистемы.
		/// </summary>
		void RefreshGenericUserTasks();

		/// <summary>
		/// Сброс пользовательских задач общей подсистемы.
		/// </summary>
		void DeinitializeGenericSubsystem();

		/// <summary>
		/// Окружение Клиента мультиподсистем подготовлено: регистрируется собственная виртуальная подсистема.
		/// </summary>
		void EnvironmentWasPrepared();

		/// <summary>
		/// Инициализация подсистем.
		/// </summary>
		bool InitializeSubsystems();

		/// <summary>
		/// Завершение инициализации подсистем.
		/// </summary>
		bool FinalizeInitializingSubsystems();

		/// <summary>
		/// Деинициализация подсистем.
		/// </summary>
		void DeinitializeSubsystems();

		/// <summary>
		/// Информация по подсистеме по внутреннему идентификатору.
		/// </summary>
		PrivateSubsystemInstanceInfo GetInfo(Guid id);

		/// <summary>
		/// Информация по подсистеме по её поставщику.
		/// </summary>
		PrivateSubsystemInstanceInfo GetInfo(ISubsystemInstanceProvider instance);

		/// <summary>
		/// Представление подсистемы по имени для запрашивающей подсистемы.
		/// </summary>
		PrivateSubsystemInstanceInfoView GetInfo(Guid requestingSubsystemPrivateId, string subsystemName);

		/// <summary>
		/// Представление подсистемы по имени для запрашивающей подсистемы.
		/// </summary>
		bool TryGetInfo(Guid requestingSubsystemPrivateId, string subsystemName, out PrivateSubsystemInstanceInfoView info);

		/// <summary>
		/// Представление подсистемы, владеющей контекстом представления.
		/// </summary>
		bool GetInfoViewByContextId(Guid requestingSubsystemPrivateId, Guid presentationContextId, out PrivateSubsystemInstanceInfoView infoView);

		/// <summary>
		/// Добавление виртуальной подсистемы.
		/// </summary>
		void AddVirtualSubsystem(PrivateVirtualSubsystemInstanceInfo info);

		/// <summary>
		/// Удаление виртуальной подсистемы.
		/// </summary>
		bool RemoveVirtualSubsystem(Guid id);

		/// <summary>
		/// Удаление всех виртуальных подсистем.
		/// </summary>
		void RemoveVirtualSubsystems();

		/// <summary>
		/// Ожидание окончания инициализации подсистем.
		/// </summary>
		bool WaitSubsystemsInitialized(int milliseconds);
	}
}
