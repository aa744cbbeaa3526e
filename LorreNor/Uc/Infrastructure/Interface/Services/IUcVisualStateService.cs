using System;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис установки визуализации состояния внешней среды.
	/// </summary>
	public interface IUcVisualStateService
	{
		/// <summary>
		/// Обновление настроек внешней среды Клиента мультиподсистем.
		/// </summary>
		/// <param name="contextId">Идентификатор контекста, владеющего окном</param>
		/// <remarks>Контекст должен быть зарегистрирован.</remarks>
		void DoRefreshVisualEnvironment(Guid contextId);
	}
}
