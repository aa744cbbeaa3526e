namespace LorreNor.ProcessFlow
{
    using System;

    /// <summary>
    /// Политика обработки информационных потоков процесса.
    /// </summary>
    public class ProcessFlowPolicyAttribute : Attribute
    {
        /// <summary>
        /// Фильтр на обработку информационного потока.
        /// </summary>
        public string Filter { get; set; }
    }
}
