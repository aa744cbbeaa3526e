/*
 * Three generic event-argument classes that carry a correlation value and a result, differing only
 * in zero, one or two extra parameters. The correlation value and the parameters are set once in
 * the constructor and are read-only. Result has a public setter, so a handler can replace the
 * value the raiser passed in, and the raiser can read it back from the same instance after the
 * event returns.
 */
using System;

namespace LorreNor.Utils.Async
{
/// <summary>
/// AsyncCorrelatedOperationEventArgs - для events
/// </summary>
	public class AsyncCorrelatedOperationEventArgs<TCorrelationParameter, TResult> : EventArgs
	{
		private readonly TCorrelationParameter _correlationParameter;

		private TResult _result;

		public AsyncCorrelatedOperationEventArgs(TCorrelationParameter correlationParameter, TResult result)
		{
			_correlationParameter = correlationParameter;
			_result = result;
		}

		public TCorrelationParameter CorrelationParameter
		{
			get { return _correlationParameter; }
		}

		/// <summary>
		/// Settable, unlike in the completed-operation arguments, so handlers can hand a value back
		/// through this instance. With several handlers called in turn, the last one to set it
		/// wins.
		/// </summary>
		public TResult Result
		{
			get { return _result; }
			set { _result = value; }
		}
	}

	public class AsyncCorrelatedOperationEventArgs<TCorrelationParameter, TResult, TParameter> : EventArgs
	{
		private readonly TCorrelationParameter _correlationParameter;

		private TResult _result;

		private readonly TParameter _parameter;

		public AsyncCorrelatedOperationEventArgs(TCorrelationParameter correlationParameter, TResult result, TParameter parameter)
		{
			_correlationParameter = correlationParameter;
			_result = result;
			_parameter = parameter;
		}

		public TCorrelationParameter CorrelationParameter
		{
			get { return _correlationParameter; }
		}

		public TResult Result
		{
			get { return _result; }
			set { _result = value; }
		}

		/// <summary>
		/// Fixed at construction, like the correlation value.
		/// </summary>
		public TParameter Parameter
		{
			get { return _parameter; }
		}
	}

	public class AsyncCorrelatedOperationEventArgs<TCorrelationParameter, TResult, TParameter1, TParameter2> : EventArgs
	{
		private readonly TCorrelationParameter _correlationParameter;

		private TResult _result;

		private readonly TParameter1 _parameter1;

		private readonly TParameter2 _parameter2;

		public AsyncCorrelatedOperationEventArgs(TCorrelationParameter correlationParameter, TResult result, TParameter1 parameter1, TParameter2 parameter2)
		{
			_correlationParameter = correlationParameter;
			_result = result;
			_parameter1 = parameter1;
			_parameter2 = parameter2;
		}

		public TCorrelationParameter CorrelationParameter
		{
			get { return _correlationParameter; }
		}

		public TResult Result
		{
			get { return _result; }
			set { _result = value; }
		}

		/// <summary>
		/// The two extra parameters keep the order in which they were given to the constructor.
		/// </summary>
		public TParameter1 Parameter1
		{
			get { return _parameter1; }
		}

		public TParameter2 Parameter2
		{
			get { return _parameter2; }
		}
	}
}
