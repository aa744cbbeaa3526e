using System;
using System.ComponentModel;
namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Политика для настраивания параметров активации (запуска) задания.
    /// </summary>
    [Serializable]
    [ProcessFlowPolicy(Filter = "type=Step&ServicingType=ManualCallingServicing&ServicingType=ManualServicing")]
    [Description("Политика активации запущенного ранее задания.")]
    public sealed class UiActivationPolicy: Policy
    {
        /// <summary>
        /// Its filter limits it to steps with ManualCallingServicing or ManualServicing.
        /// </summary>
        public UiActivationPolicy()
            :base("UiActivationPolicy")
        {
        }

        /// <summary>
        /// Имя команды для активации задания
        /// </summary>
        [Description("Имя команды для активации задания")]
        public string ActivationCommandName { get; set; }
    }
}
