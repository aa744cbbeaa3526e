using LorreNor.ExceptionHandling;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Сервис обработки исключений Клиента мультиподсистем.
	/// </summary>
	internal interface IUcExceptionPolicyInternalService : IExceptionHandlingService
	{
	}
}
