namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Загрузчик подсистем (приложение Клиента мультиподсистем), доступный подсистемам через рабочий элемент.
	/// </summary>
	internal interface ISubsystemLoader
	{
	}
}
