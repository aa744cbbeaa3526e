/*
 * Specialises NotOperableException for interaction event types. Each detailed constructor is
 * forwarded to the base with the fixed type string "InteractionEventType" and either a Guid id or
 * a long key. It adds no fields or overrides, so message text and serialization are whatever the
 * base class provides. Its constructor set mirrors InteractionEventTypeNotFoundException, so the
 * same arguments can raise either one.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при попытке выполнения действия над неработоспособным типом информационного события. Данная ситуация указывает либо на неправильный сценарий использования Агент, либо на наличие сбоев в работе Агент.
	/// </summary>
	[Serializable]
	public class InteractionEventTypeNotOperableException : NotOperableException
	{
		#region Ctors

		/// <summary>
		/// Leaves every identity detail at the base's defaults; only the exception type itself
		/// tells the caller what failed.
		/// </summary>
		public InteractionEventTypeNotOperableException() { }

		public InteractionEventTypeNotOperableException(Guid instanceId, string instanceName) : base(instanceId, instanceName, "InteractionEventType") { }

		public InteractionEventTypeNotOperableException(long instanceKey, string instanceName) : base(instanceKey, instanceName, "InteractionEventType") { }

		public InteractionEventTypeNotOperableException(string message) : base(message) { }

		public InteractionEventTypeNotOperableException(string message, Guid instanceId, string instanceName) : base(message, instanceId, instanceName, "InteractionEventType") { }

		public InteractionEventTypeNotOperableException(string message, long instanceKey, string instanceName) : base(message, instanceKey, instanceName, "InteractionEventType") { }

		public InteractionEventTypeNotOperableException(string message, Exception inner) : base(message, inner) { }

        public InteractionEventTypeNotOperableException(string message, Exception inner, Guid instanceId, string instanceName) : base(message, inner, instanceId, instanceName, "InteractionEventType") { }

        public InteractionEventTypeNotOperableException(string message, Exception inner, long instanceKey, string instanceName) : base(message, inner, instanceKey, instanceName, "InteractionEventType") { }

        /// <summary>
        /// Has no state of its own, so it only calls the base.
        /// </summary>
        protected InteractionEventTypeNotOperableException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#endregion
	}

}
