using System;
using System.Runtime.Serialization;

namespace LorreNor.GenericPlatform {
	/// <summary>
	/// Exception raised when the task infrastructure fails
	/// </summary>
	[Serializable]
	public class GenericTaskInfrastructureException: Exception {
		/// <summary>
		/// Create a new instance
		/// </summary>
		public GenericTaskInfrastructureException() { }
		/// <summary>
		/// Create a new instance with a configurable messagge
		/// </summary>
		/// <param name="message">Exception message to set</param>
		public GenericTaskInfrastructureException(string message) : base(message) { }
		/// <summary>
		/// Create a new instance With a configurable message and inner exceptions
		/// </summary>
		/// <param name="message">message to use</param>
		/// <param name="inner">exceptions to use as inner exceptions.
		/// When length is equals to 1 the inner exception will be that exception,
		/// when more, an aggegate exception is formed.</param>
		public GenericTaskInfrastructureException(string message, params Exception[] inner) : base(message, MakeInner(inner)) { }
		/// <summary>
		/// Create a new instance by deserializing a serialized instance 
		/// </summary>
		/// <param name="info">serialization info</param>
		/// <param name="context">serialization context</param>
		protected GenericTaskInfrastructureException(SerializationInfo info, StreamingContext context) : base(info, context) { }
		/// <summary>
		/// Follows the same rules as GenericTaskException. A single cause becomes InnerException
		/// directly, and several are wrapped in one AggregateException.
		/// </summary>
		private static Exception MakeInner(Exception[] exceptions) {
			// An explicit null array, or no causes passed at all, leaves InnerException null
			// rather than throwing.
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
