/*
 * Specialises InstanceNotFoundException for interaction event types. Each constructor that takes
 * identity details forwards them with the fixed type string "InteractionEventType", in both Guid
 * id and long key forms. Message, properties and serialization are inherited, so a key-based
 * instance prints Key in its detail line and an id-based one prints Id.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Исключение, возникающее при попытке обратиться к несуществующему типу информационного события.
	/// </summary>
	[Serializable]
	public class InteractionEventTypeNotFoundException : InstanceNotFoundException
	{
		#region Ctors

		public InteractionEventTypeNotFoundException() { }

		public InteractionEventTypeNotFoundException(Guid instanceId, string instanceName) : base(instanceId, instanceName, "InteractionEventType") { }

		/// <summary>
		/// The id stays Guid.Empty here; a key of 0 leaves the base Message showing only type and
		/// name.
		/// </summary>
		public InteractionEventTypeNotFoundException(long instanceKey, string instanceName) : base(instanceKey, instanceName, "InteractionEventType") { }

		public InteractionEventTypeNotFoundException(string message) : base(message) { }

		public InteractionEventTypeNotFoundException(string message, Guid instanceId, string instanceName) : base(message, instanceId, instanceName, "InteractionEventType") { }

		public InteractionEventTypeNotFoundException(string message, long instanceKey, string instanceName) : base(message, instanceKey, instanceName, "InteractionEventType") { }

		public InteractionEventTypeNotFoundException(string message, Exception inner) : base(message, inner) { }

        public InteractionEventTypeNotFoundException(string message, Exception inner, Guid instanceId, string instanceName) : base(message, inner, instanceId, instanceName, "InteractionEventType") { }

        public InteractionEventTypeNotFoundException(string message, Exception inner, long instanceKey, string instanceName) : base(message, inner, instanceKey, instanceName, "InteractionEventType") { }

        /// <summary>
        /// Adds no fields, so the base constructor restores everything.
        /// </summary>
        protected InteractionEventTypeNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		#endregion
	}
}
