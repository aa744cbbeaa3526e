/*
 * Declares a policy with no settings that its filter allows only on steps with automatic or
 * calling servicing.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.ComponentModel;

	[Serializable]
	[ProcessFlowPolicy(Filter="type=Step&ServicingType=AutomaticServicing&ServicingType=CallingServicing")]
	[Description("Политика операции-монитора.")]
	public sealed class MonitorOperationPolicy : Policy
	{
		public MonitorOperationPolicy() : base(nameof(MonitorOperationPolicy)) { }
	}
}
