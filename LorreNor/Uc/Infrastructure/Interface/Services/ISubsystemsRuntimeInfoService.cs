using System.Collections.Generic;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сведения о работающей подсистеме.
	/// </summary>
	internal sealed class SubsystemRuntimeInfo
	{
		/// <summary>
		/// Создает сведения по экземпляру подсистемы.
		/// </summary>
		public SubsystemRuntimeInfo(PrivateSubsystemInstanceInfo info)
		{
			Name = info.Info.Name;
			UfName = info.Info.UfName;
			PrivateId = info.PrivateId;
			Provider = info.Provider;
		}

		/// <summary>
		/// Имя подсистемы.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Наименование подсистемы для пользователя.
		/// </summary>
		public string UfName { get; private set; }

		/// <summary>
		/// Внутренний идентификатор подсистемы.
		/// </summary>
		public System.Guid PrivateId { get; private set; }

		/// <summary>
		/// Поставщик подсистемы.
		/// </summary>
		public ISubsystemInstanceProvider Provider { get; private set; }
	}

	/// <summary>
	/// Реестр работающих подсистем.
	/// </summary>
	internal interface ISubsystemsRuntimeInfoService
	{
		/// <summary>
		/// Регистрация подсистемы.
		/// </summary>
		bool TryRegister(PrivateSubsystemInstanceInfo info);

		/// <summary>
		/// Отмена регистрации подсистемы по имени.
		/// </summary>
		void UnRegister(string subsystem);

		/// <summary>
		/// Список зарегистрированных подсистем.
		/// </summary>
		IList<SubsystemRuntimeInfo> GetSubsystems();

		/// <summary>
		/// Поиск подсистемы по имени.
		/// </summary>
		bool TryGetSubsystem(string name, out SubsystemRuntimeInfo subsystem);
	}
}
