using System;

namespace LorreNor.GenericHost
{
    /// <summary>
    /// Запрос хосту на операцию с приложением (перезапуск, останов, завершение) с указанием причины.
    /// </summary>
    [Serializable]
    public sealed class HostingRequest
    {
        public HostingRequest(HostingOperation operation, string reason)
        {
            this.Operation = operation;
            this.Reason = reason;
        }

        /// <summary>
        /// Запрошенная операция.
        /// </summary>
        public HostingOperation Operation { get; }

        /// <summary>
        /// Причина запроса.
        /// </summary>
        public string Reason { get; }

        public override string ToString() => this.Operation + ": " + this.Reason;
    }
}
