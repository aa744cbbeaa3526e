using System;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис управления окнами собственной подсистемы Клиента мультиподсистем.
	/// </summary>
	internal interface IWindowsManagerPrivateService : IWindowsManagerService
	{
		/// <summary>
		/// Признак того, что вызов выполняется не в потоке пользовательского интерфейса.
		/// </summary>
		bool InvokeRequired { get; }

		/// <summary>
		/// Выполнение действия в потоке пользовательского интерфейса.
		/// </summary>
		void UiInvoke(Action action);
	}
}
