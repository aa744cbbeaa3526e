using LorreNor.Factory;
using LorreNor.Uc.Infrastructure.Interface.Providers;

namespace LorreNor.Uc.Infrastructure.Library.Providers
{
	/// <summary>
	/// Публикует фабрику поставщика общей подсистемы, которую оболочка создает через сервис фабрик.
	/// </summary>
	class GenericSubsystemPublishTypeFactories : TypeCatalogBase
	{
		public GenericSubsystemPublishTypeFactories()
			: base("", GroupAspect.System, new TypeFactory[]
				{
					new TypeFactory<SubsystemProviderFactoryBase, GenericSubsystemProviderFactory>(),
				})
		{
		}
	}
}
