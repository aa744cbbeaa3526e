/*
 * Reports a failure inside a strategy chain, recording the strategy's type name and its index in
 * the chain and wrapping the original exception. The message comes from a resource format filled
 * with the type, the index and the inner exception's message. Both fields travel through
 * serialization by way of GetObjectData and the protected constructor.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

using LorreNor.Properties;

namespace LorreNor.Shared
{
    [Serializable]
    public class StrategyChainExecuteException : Exception
    {
        /// <summary>
        /// Only the three-argument constructor and deserialization set these fields; the other
        /// constructors leave them at null and 0.
        /// </summary>
        private readonly string strategyType;
        private readonly int strategyIndex;

        public StrategyChainExecuteException(string strategyType, int strategyIndex, Exception innerException)
            : base(CreateMessage(strategyType, strategyIndex, innerException), innerException)
        {
            this.strategyType = strategyType;
            this.strategyIndex = strategyIndex;
        }

        public StrategyChainExecuteException()
        {
        }

        public StrategyChainExecuteException(string message)
            : base(message)
        {
        }

        public StrategyChainExecuteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public string StrategyType
        {
            get { return strategyType; }
        }

        public int StrategyIndex
        {
            get { return strategyIndex; }
        }

        protected StrategyChainExecuteException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These key names must match the ones written in GetObjectData, or deserialization
            // throws.
            strategyType = info.GetString("strategyInstanceType");
            strategyIndex = info.GetInt32("strategyIndex");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            base.GetObjectData(info, context);

            info.AddValue("strategyInstanceType", this.strategyType, typeof(string));
            info.AddValue("strategyIndex", this.strategyIndex, typeof(Int32));
        }

        private static string CreateMessage(string strategyType, int strategyIndex, Exception innerException)
        {
            // Static so it can run inside the base constructor call. A null innerException
            // supplies a null argument, which String.Format renders as empty text.
            return String.Format(CultureInfo.CurrentCulture,
                                 Resources.Message_StrategyChainExecuteException,
                                 strategyType,
                                 strategyIndex,
                                 innerException == null ? null : innerException.Message);
        }
    }
}
