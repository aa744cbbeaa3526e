/*
 * Policy for manual and manual-calling steps, per its filter, holding one Visible flag; the flag
 * is a plain bool, so the inherited shallow clone copies it fully.
 */
using System;
using System.ComponentModel;

namespace LorreNor.ProcessFlow
{
    [Serializable]
    [ProcessFlowPolicy(Filter = "type=Step&ServicingType=ManualCallingServicing&ServicingType=ManualServicing")]
    [Description("Политика, определяющая доступность операции для запуска пользователем.")]
    public sealed class VisibilityPolicy: Policy
    {
        /// <summary>
        /// Признак видимости.
        /// </summary>
        public bool Visible { get; set; }

        public VisibilityPolicy()
            :base("VisibilityPolicy")
        {
        }
    }
}
