using System;
using LorreNor.ExceptionHandling;

namespace LorreNor.Uc.Infrastructure.Interface
{
	/// <summary>
	/// Обработка исключений представлений Клиента мультиподсистем по политике обработки
	/// исключений. Сервис обработки задаёт оболочка при запуске.
	/// </summary>
	internal static class UcExceptionPolicy
	{
		/// <summary>
		/// Сервис обработки исключений оболочки.
		/// </summary>
		internal static IExceptionHandlingService Service { get; set; }

		/// <summary>
		/// Обрабатывает исключение по политикам.
		/// </summary>
		/// <param name="exception">Исключение.</param>
		/// <param name="policyNames">Имена политик.</param>
		/// <param name="reThrown">Исключение, которое вызывающий должен выбросить.</param>
		/// <returns>true, если исключение нужно выбросить дальше: политика его обернула
		/// или сервис обработки не задан.</returns>
		public static bool HandleException(Exception exception, string policyNames, out Exception reThrown)
		{
			if (exception == null) throw new ArgumentNullException(nameof(exception));

			IExceptionHandlingService service = Service;
			if (service == null)
			{
				reThrown = exception;
				return true;
			}

			IExceptionHandlingContext context = service.CreateHandlingContext(exception, null, service.CreateHandlingHistory(), null);
			service.HandleException(context, policyNames);
			if (context.IsWrapped && context.WrapExceptionInstance != null)
			{
				reThrown = context.WrapExceptionInstance;
				return true;
			}

			reThrown = null;
			return false;
		}
	}
}
