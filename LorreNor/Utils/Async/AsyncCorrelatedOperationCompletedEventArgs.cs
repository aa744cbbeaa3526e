/*
 * Event arguments carrying a correlation value and a result, both fixed at construction and
 * read-only afterwards.
 */
using System;

namespace LorreNor.Utils.Async
{
	public class AsyncCorrelatedOperationCompletedEventArgs<TCorrelationParameter, TResult> : EventArgs
	{
		private readonly TCorrelationParameter _correlationParameter;

		private readonly TResult _result;

		/// <summary>
		/// Neither argument is checked, so null values are stored as given.
		/// </summary>
		public AsyncCorrelatedOperationCompletedEventArgs(TCorrelationParameter correlationParameter, TResult result)
		{
            _correlationParameter = correlationParameter;
            _result = result;
		}

		public TCorrelationParameter CorrelationParameter
		{
			get { return _correlationParameter; }
		}

		public TResult Result
		{
			get { return _result; }
		}
	}
}
