using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
#pragma warning disable CA1710
namespace LorreNor.GenericPlatform {
	/// <summary>
	/// Exception raised when a task fails
	/// </summary>
	[Serializable]
	public class GenericTaskException: Exception {
		/// <summary>
		/// Create a new instance
		/// </summary>
		public GenericTaskException() { }
		/// <summary>
		/// Create a new instance with a configurable messagge
		/// </summary>
		/// <param name="message">Exception message to set</param>
		public GenericTaskException(string message) : base(message) { }
		/// <summary>
		/// Create a new instance With a configurable message and inner exceptions
		/// </summary>
		/// <param name="message">message to use</param>
		/// <param name="exceptions">exceptions to use as inner exceptions.
		/// When length is equals to 1 the inner exception will be that exception,
		/// when more, an aggegate exception is formed.</param>
		public GenericTaskException(string message, params Exception[] exceptions) : base(message, MakeInner(exceptions)) { }

		/// <summary>
		/// Create a new instance With a configurable message and inner exceptions
		/// </summary>
		/// <param name="message">message to use</param>
		/// <param name="exceptions">exceptions to use as inner exceptions.
		/// When length is equals to 1 the inner exception will be that exception,
		/// when more, an aggegate exception is formed.</param>
		public GenericTaskException(string message, IList<Exception> exceptions) : base(message, MakeInner(exceptions)) { }

		/// <summary>
		/// Create a new instance by deserializing a serialized instance 
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">serialization context</param>
		protected GenericTaskException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// Turns the cause list into the single inner exception. Null or empty gives no inner
		/// exception, one cause is used as-is without wrapping, and two or more are wrapped in an
		/// AggregateException. A null entry among several makes AggregateException's constructor
		/// throw.
		/// </summary>
		private static Exception MakeInner(IList<Exception> exceptions) {
			if(exceptions == null)
				return null;
			else if(exceptions.Count == 0)
				return null;
			else if(exceptions.Count == 1)
				return exceptions[0];
			else
				return new AggregateException(exceptions);
		}
		/// <summary>
		/// Applies the same rules to the params form. A call with only a message and no causes
		/// passes an empty array, so it ends up like the message-only constructor.
		/// </summary>
		private static Exception MakeInner(Exception[] exceptions) {
			if(exceptions == null)
				return null;
			else if(exceptions.Length == 0)
				return null;
			else if(exceptions.Length == 1)
				return exceptions[0];
			else
				return new AggregateException(exceptions);
		}
	}
}
