using System;

namespace LorreNor.Utils.Async
{
	/// <summary>
	/// Аргументы завершения фоновой операции: её результат.
	/// </summary>
	public class AsyncOperationCompletedEventArgs<TResult> : EventArgs
	{
		private readonly TResult _result;

		public AsyncOperationCompletedEventArgs(TResult result)
		{
			_result = result;
		}

		public TResult Result
		{
			get { return _result; }
		}
	}

	/// <summary>
	/// Аргументы завершения фоновой операции без результата.
	/// </summary>
	public class AsyncVoidOperationCompletedEventArgs : EventArgs
	{
	}
}
