using System;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис визуального состояния собственной подсистемы Клиента мультиподсистем.
	/// </summary>
	public interface IUcVisualStatePrivateService
	{
		/// <summary>
		/// Обновление визуального окружения для контекста.
		/// </summary>
		void DoRefreshVisualEnvironment(Guid contextId);
	}
}
