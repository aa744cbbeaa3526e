namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис настроек собственной (виртуальной) подсистемы Клиента мультиподсистем.
	/// </summary>
	public interface IUcOptionsPrivateService : IUcOptionsService
	{
	}
}
