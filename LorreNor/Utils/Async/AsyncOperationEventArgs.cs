/*
 * Event-argument classes for a background operation, one class for each count of parameters from
 * none to four. Each class carries a Result and read-only parameters. The parameters are fixed by
 * the constructor. Result is the only member with a setter, so a handler can write its outcome
 * into the same instance it received.
 */
using System;

namespace LorreNor.Utils.Async
{
	/// <summary>
	/// Аргументы фоновой операции: параметры и результат, который заполняет обработчик DoWork.
	/// </summary>
	public class AsyncOperationEventArgs<TResult> : EventArgs
	{
		/// <summary>
		/// Not readonly, unlike the parameters: the constructor value is only a starting value that
		/// the Result setter may overwrite.
		/// </summary>
		private TResult _result;

		/// <summary>
		/// If nothing sets Result later, its getter returns exactly this value, so callers usually
		/// pass default(TResult) or a fallback.
		/// </summary>
		public AsyncOperationEventArgs(TResult result)
		{
			_result = result;
		}

		public TResult Result
		{
			get { return _result; }
			// Replaces the starting value; the last assignment wins when several handlers write
			// it.
			set { _result = value; }
		}
	}

	/// <summary>
	/// Аргументы фоновой операции: параметры и результат, который заполняет обработчик DoWork.
	/// </summary>
	public class AsyncOperationEventArgs<TResult, TParameter> : EventArgs
	{
		private TResult _result;

		/// <summary>
		/// Readonly, so a handler can read the parameter but cannot swap it for the caller; a
		/// reference type's own contents can still change.
		/// </summary>
		private readonly TParameter _parameter;

		/// <summary>
		/// The result comes first and the parameter second, matching the order of the type
		/// arguments.
		/// </summary>
		public AsyncOperationEventArgs(TResult result, TParameter parameter)
		{
			_result = result;
			_parameter = parameter;
		}

		public TResult Result
		{
			get { return _result; }
			set { _result = value; }
		}

		public TParameter Parameter
		{
			get { return _parameter; }
		}
	}

	/// <summary>
	/// Аргументы фоновой операции: параметры и результат, который заполняет обработчик DoWork.
	/// </summary>
	public class AsyncOperationEventArgs<TResult, TParameter1, TParameter2> : EventArgs
	{
		private TResult _result;

		private readonly TParameter1 _parameter1;

		private readonly TParameter2 _parameter2;

		/// <summary>
		/// As in the smaller variants, parameters bind positionally, so two parameters of the same
		/// type are told apart only by their position.
		/// </summary>
		public AsyncOperationEventArgs(TResult result, TParameter1 parameter1, TParameter2 parameter2)
		{
			_result = result;
			_parameter1 = parameter1;
			_parameter2 = parameter2;
		}

		public TResult Result
		{
			get { return _result; }
			set { _result = value; }
		}

		public TParameter1 Parameter1
		{
			get { return _parameter1; }
		}

		public TParameter2 Parameter2
		{
			get { return _parameter2; }
		}
	}

	/// <summary>
	/// Аргументы фоновой операции: параметры и результат, который заполняет обработчик DoWork.
	/// </summary>
	public class AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3> : EventArgs
	{
		private TResult _result;

		private readonly TParameter1 _parameter1;

		private readonly TParameter2 _parameter2;

		private readonly TParameter3 _parameter3;

		/// <summary>
		/// The result is again the first argument, followed by the three parameters in
		/// type-argument order.
		/// </summary>
		public AsyncOperationEventArgs(TResult result, TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3)
		{
			_result = result;
			_parameter1 = parameter1;
			_parameter2 = parameter2;
			_parameter3 = parameter3;
		}

		public TResult Result
		{
			get { return _result; }
			set { _result = value; }
		}

		public TParameter1 Parameter1
		{
			get { return _parameter1; }
		}

		public TParameter2 Parameter2
		{
			get { return _parameter2; }
		}

		public TParameter3 Parameter3
		{
			get { return _parameter3; }
		}
	}

	/// <summary>
	/// Аргументы фоновой операции: параметры и результат, который заполняет обработчик DoWork.
	/// </summary>
	public class AsyncOperationEventArgs<TResult, TParameter1, TParameter2, TParameter3, TParameter4> : EventArgs
	{
		private TResult _result;

		private readonly TParameter1 _parameter1;

		private readonly TParameter2 _parameter2;

		private readonly TParameter3 _parameter3;

		private readonly TParameter4 _parameter4;

		/// <summary>
		/// Same layout with four parameters; only Result stays writable after this constructor
		/// runs.
		/// </summary>
		public AsyncOperationEventArgs(TResult result, TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4)
		{
			_result = result;
			_parameter1 = parameter1;
			_parameter2 = parameter2;
			_parameter3 = parameter3;
			_parameter4 = parameter4;
		}

		public TResult Result
		{
			get { return _result; }
			set { _result = value; }
		}

		public TParameter1 Parameter1
		{
			get { return _parameter1; }
		}

		public TParameter2 Parameter2
		{
			get { return _parameter2; }
		}

		public TParameter3 Parameter3
		{
			get { return _parameter3; }
		}

		public TParameter4 Parameter4
		{
			get { return _parameter4; }
		}
	}
}
