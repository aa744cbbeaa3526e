using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Создание заданий асинхронного исполнения.
	/// </summary>
	static class AsyncTask
	{
		/// <summary>
		/// Создание задания.
		/// </summary>		
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IActionTask Create(Action action, string description = null)
		{
			// Every task built here runs in BackgroundWorker mode; a factory whose CheckSupport
			// rejects that mode throws when asked to run it.
			return new AbstractTask.ActionTask(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}

		/// <summary>
		/// Создание задания.
		/// </summary>	
		/// <typeparam name="TParameter">Тип входящего параметра.</typeparam>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IActionTaskWithParameter<TParameter> Create<TParameter>(Action<TParameter> action, string description = null)
		{
			return new AbstractTask.ActionTaskWithParameter<TParameter>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}

		/// <summary>
		/// Создание задания.
		/// </summary>	
		/// <typeparam name="TResult">Тип возвращаемого значения.</typeparam>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IFunctionTask<TResult> Create<TResult>(Func<TResult> action, string description = null)
		{
			return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}

		/// <summary>
		/// Создание задания.
		/// </summary>	
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IActionTask Create(Action<ITaskContext> action, string description = null)
		{
			return new AbstractTask.ActionTask(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}

		/// <summary>
		/// Создание задания.
		/// </summary>	
		/// <typeparam name="TParameter">Тип входящего параметра.</typeparam>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IActionTaskWithParameter<TParameter> Create<TParameter>(Action<TParameter, ITaskContext> action, string description = null)
		{
			return new AbstractTask.ActionTaskWithParameter<TParameter>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}

		/// <summary>
		/// Создание задания.
		/// </summary>	
		/// <typeparam name="TResult">Тип возвращаемого значения.</typeparam>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IFunctionTask<TResult> Create<TResult>(Func<ITaskContext, TResult> action, string description = null)
		{
			return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}
	}
}
