using System;
using LorreNor.Security.Authorization;
using LorreNor.Shared;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Library
{
	/// <summary>
	/// Подключение ядра к оболочке: при старте, когда хост требует проверки доступа (<see cref="IniasApplication.NeedCheckAccess"/>),
	/// проверяет, что у пользователя есть права на работу в клиентском приложении; без прав выбрасывает
	/// <see cref="AuthorizationException"/>, по которому оболочка сообщает пользователю об отсутствии прав и закрывается.
	/// </summary>
	internal sealed class CoreUcIntegration : ICoreUcIntegration
	{
		public void Initialize(WorkItem workItem)
		{
			if (workItem == null) throw new ArgumentNullException(nameof(workItem));
			if (!IniasApplication.NeedCheckAccess)
				return;

			var authorizationService = workItem.Services.Get<IAuthorizationService>(true) as IInternalAuthorizationService;
			if (authorizationService == null || !authorizationService.HasAnyPermission())
				throw new AuthorizationException("Пользователю не назначены права на работу в ЕКП.");
		}
	}
}
