/*
 * Exceptions for send/receive faults: the non-generic class forwards everything to
 * CommunicationException, while the generic subclass carries a typed detail. The generic
 * constructors chain down to one that passes message and inner exception to the base and stores
 * the detail in the inherited DetailValue. Detail reads that value back with a type check, and
 * GetDetail sets DetailType to typeof(TDetail) before the inherited GetDetail runs.
 */
using System;
using System.Runtime.Serialization;

namespace LorreNor.Communication
{
    /// <summary>
    /// Represents a base send/receive exception. Can be raised according to designed contract. Can be raise as any kind of exception.  
    /// </summary>
    [Serializable]
    public class CommunicationFaultException : CommunicationException
    {
        public CommunicationFaultException()
        {
        }

        public CommunicationFaultException(string message) : base(message)
        {
        }

        public CommunicationFaultException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected CommunicationFaultException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Throws before the base call so a null info fails with this method's argument name.
            if (info == null) throw new ArgumentNullException(nameof(info));
            base.GetObjectData(info,context);
        }
    }

    /// <summary>
    /// Represents a send/receive exception with strongly typed detail. Can be raised according to designed contract.   
    /// </summary>
    [Serializable]
    public class CommunicationFaultException<TDetail> : CommunicationFaultException
    {
        /// <summary>
        /// Chains with an empty message, then with a null inner exception, so every path ends in
        /// the three-argument constructor.
        /// </summary>
        public CommunicationFaultException(TDetail detail) : this(detail,string.Empty)
        {
        }

        public CommunicationFaultException(TDetail detail, string message) : this(detail, message,default(Exception))
        {
        }

        public CommunicationFaultException(TDetail detail, string message, Exception innerException) 
            : base(message, innerException)
        {

            DetailValue = detail;
        }
        
        protected CommunicationFaultException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Falls back to default(TDetail) when DetailValue is null or not a TDetail, e.g. 0 for int
        /// or null for a class.
        /// </summary>
        public TDetail Detail => DetailValue is TDetail value ? value : default(TDetail);

        internal override void GetDetail(out Guid id, out string exceptionType, out Type detailType, out object detailValue)
        {
            DetailType = typeof(TDetail);
            base.GetDetail(out id, out exceptionType, out detailType, out detailValue);
        }
    }
}
