/*
 * Two extension methods on IProcessFlowEngineService forward to IProcessFlowEngineClientService:
 * one runs an interactive step and one tries to activate an operation. Each first rejects a null
 * service, then casts the service to the client interface. If the instance does not implement that
 * interface, the method throws, so these calls succeed only on objects that also implement it. The
 * class holds no state, and each method makes a single forwarding call.
 */
using System;
using System.ComponentModel;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// These attributes hide the class from IntelliSense and designers, but it stays public and
	/// callable as an extension.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public static class ProcessFlowEngineServiceExtension
	{
		/// <summary>
		/// Запускает интерактивный шаг.
		/// </summary>
		/// <remarks>
		/// Является оберткой над IProcessFlowEngineClientService.ExecuteInteractiveStep.
		/// </remarks>
		/// <param name="processFlowEngineService">Сервис.</param>
		/// <param name="description">Описание.</param>
		/// <returns>Токен операции.</returns>
		[Obsolete("ВНИМАНИЕ! Данный метод усатрел и будет удален в последующих версиях. Необходимо заменить на использование метода: IProcessFlowEngineClientService.ExecuteInteractiveStep с аналогичными параметрами.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public static OperationToken ExecuteInteractiveStep(
			this IProcessFlowEngineService processFlowEngineService,
			ModelEnqueueDescription description)
		{
			// Checked before the cast so a null service gets its own message. Without it, `as`
			// would yield null and the caller would see the client-only message instead.
			if (processFlowEngineService == null)
				throw new NullReferenceException("Попытка вызвать вспомогательный метод [ExecuteInteractiveStep] не передав объект сервиса.");

			// `as` returns null instead of throwing InvalidCastException, so a non-client service
			// reaches the explicit throw below.
			var concrete = processFlowEngineService as IProcessFlowEngineClientService;
			if (concrete == null)
				throw new NullReferenceException("Интерактивная работа может быть запущена только из Единого Клиентского Приложения.");

			// The description is passed unchanged, and the token comes straight from the client
			// service.
			return concrete.ExecuteInteractiveStep(description);
		}

		/// <summary>
		/// Попытка перевести операцию в активный режим.
		/// </summary>
		/// <remarks>
		/// Является оберткой над IProcessFlowEngineClientService.TryActivateUserOperation.
		/// </remarks>
		/// <param name="processFlowEngineService">Сервис.</param>
		/// <param name="operationToken">Токен операции.</param>
		/// <returns>Результат перевода в активный режим.</returns>
		[Obsolete("ВНИМАНИЕ! Данный метод усатрел и будет удален в последующих версиях. Необходимо заменить на использование метода: IProcessFlowEngineClientService.TryActivateUserOperation с аналогичными параметрами.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public static bool TryActivateOperation(
			this IProcessFlowEngineService processFlowEngineService,
			OperationToken operationToken)
		{
			if (processFlowEngineService == null)
				throw new NullReferenceException("Попытка вызвать вспомогательный метод [TryActivateOperation] не передав объект сервиса.");

			var concrete = processFlowEngineService as IProcessFlowEngineClientService;
			if (concrete == null)
				throw new NullReferenceException("Активировать операцию можно только из Единого Клиентского Приложения.");

			// The call maps to a differently named target, TryActivateUserOperation, and its
			// boolean result is returned as is.
			return concrete.TryActivateUserOperation(operationToken);
		}
	}
}
