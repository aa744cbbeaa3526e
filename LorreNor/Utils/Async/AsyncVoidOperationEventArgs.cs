/*
 * Event-argument classes for a background operation that yields no result, with one class for
 * three parameters and one for four. Every field is readonly and set only by the constructor, so
 * the instance is read-only from the start.
 */
using System;

namespace LorreNor.Utils.Async
{
	/// <summary>
	/// Аргументы фоновой операции без результата: её параметры.
	/// </summary>
	public class AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3> : EventArgs
	{
		/// <summary>
		/// Readonly: a handler can read the parameter but not replace it; the contents of a
		/// reference type can still change.
		/// </summary>
		private readonly TParameter1 _parameter1;

		private readonly TParameter2 _parameter2;

		private readonly TParameter3 _parameter3;

		/// <summary>
		/// Parameters bind by position, so arguments of the same type are told apart only by their
		/// order.
		/// </summary>
		public AsyncVoidOperationEventArgs(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3)
		{
			_parameter1 = parameter1;
			_parameter2 = parameter2;
			_parameter3 = parameter3;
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
	/// Аргументы фоновой операции без результата: её параметры.
	/// </summary>
	public class AsyncVoidOperationEventArgs<TParameter1, TParameter2, TParameter3, TParameter4> : EventArgs
	{
		private readonly TParameter1 _parameter1;

		private readonly TParameter2 _parameter2;

		private readonly TParameter3 _parameter3;

		private readonly TParameter4 _parameter4;

		/// <summary>
		/// Same pattern with a fourth parameter; there is no Result member because the operation
		/// returns nothing.
		/// </summary>
		public AsyncVoidOperationEventArgs(TParameter1 parameter1, TParameter2 parameter2, TParameter3 parameter3, TParameter4 parameter4)
		{
			_parameter1 = parameter1;
			_parameter2 = parameter2;
			_parameter3 = parameter3;
			_parameter4 = parameter4;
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
