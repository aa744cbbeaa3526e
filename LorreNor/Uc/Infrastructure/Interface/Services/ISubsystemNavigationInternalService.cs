using System;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис активной подсистемы при навигации.
	/// </summary>
	internal interface ISubsystemNavigationInternalService
	{
		/// <summary>
		/// Сброс активной подсистемы.
		/// </summary>
		void ResetActiveSubsystem();

		/// <summary>
		/// Проверка, активна ли подсистема.
		/// </summary>
		bool IsActive(Guid privateId);

		/// <summary>
		/// Установка активной подсистемы.
		/// </summary>
		bool TrySetActiveSubsystem(Guid privateId, out PrivateSubsystemInstanceInfo instanceInfo);
	}
}
