using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Класс для создания типизированных заданий.
	/// </summary>
	/// <typeparam name="TResult">Тип возвращаемого значения.</typeparam>
	public static class AsyncTask<TResult>
	{
		/// <summary>
		/// Создание задания.
		/// </summary>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IFunctionTask<TResult> Create(Func<TResult> action, string description = null)
		{
			return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}

		/// <summary>
		/// Создание задания.
		/// </summary>
		/// <typeparam name="TParameter">Тип входящего параметра.</typeparam>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IFunctionTaskWithParameter<TResult, TParameter> Create<TParameter>(Func<TParameter, TResult> action, string description = null)
		{
			// With a parameter, the value is given at Run time and not when the task is created,
			// so one task object can be run with different parameters.
			return new AbstractTask.FunctionTaskWithParameter<TResult, TParameter>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}


		/// <summary>
		/// Создание задания.
		/// </summary>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IFunctionTask<TResult> Create(Func<ITaskContext, TResult> action, string description = null)
		{
			return new AbstractTask.FunctionTask<TResult>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}

		/// <summary>
		/// Создание задания.
		/// </summary>
		/// <typeparam name="TParameter">Тип входящего параметра.</typeparam>
		/// <param name="action">Тело задания.</param>
		/// <param name="description">Описание задания.</param>
		/// <returns>Задание.</returns>
		public static IFunctionTaskWithParameter<TResult, TParameter> Create<TParameter>(Func<TParameter, ITaskContext, TResult> action, string description = null)
		{
			return new AbstractTask.FunctionTaskWithParameter<TResult, TParameter>(GenericTaskExecutionMode.BackgroundWorker, action, description);
		}
	}
}
