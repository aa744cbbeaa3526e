using LorreNor.CorLib.Uc.Infrastructure.Interface.Services;
using LorreNor.Factory;

namespace LorreNor.Uc.Infrastructure.Library
{
	/// <summary>
	/// Публикует реализации, которые оболочка создает через сервис фабрик: подключение ядра, интеграции с глоссарием
	/// и рейтингом.
	/// </summary>
	class UcIntegrationPublishTypeFactories : TypeCatalogBase
	{
		public UcIntegrationPublishTypeFactories()
			: base("", GroupAspect.System, new TypeFactory[]
				{
					new TypeFactory<ICoreUcIntegration, CoreUcIntegration>(),
					new TypeFactory<IUcGlossaryIntegrationService, UcGlossaryIntegrationService>(),
					new TypeFactory<IUcRatingIntegrationService, UcRatingIntegrationService>(),
				})
		{
		}
	}
}
