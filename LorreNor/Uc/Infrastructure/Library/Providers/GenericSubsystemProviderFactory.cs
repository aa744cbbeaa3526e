using LorreNor.Uc.Infrastructure.Interface.Contexts;
using LorreNor.Uc.Infrastructure.Interface.Providers;

namespace LorreNor.Uc.Infrastructure.Library.Providers
{
	/// <summary>
	/// Фабрика поставщика общей подсистемы (<see cref="GenericSubsystemInstanceProvider"/>), которую оболочка
	/// создает через сервис фабрик при инициализации подсистем.
	/// </summary>
	internal sealed class GenericSubsystemProviderFactory : SubsystemProviderFactoryBase
	{
		public GenericSubsystemProviderFactory(SubsystemInstanceInfoContext instanceInfo)
			: base(instanceInfo)
		{
		}

		internal override ISubsystemInstanceProvider CreateProvider()
		{
			return new GenericSubsystemInstanceProvider(InstanceInfo);
		}
	}
}
