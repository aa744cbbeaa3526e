/*
 * Declares a policy with no settings that its filter allows only on steps with
 * ManualCallingServicing; its presence alone carries the meaning.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using System.ComponentModel;

	[Serializable]
	[ProcessFlowPolicy(Filter = "type=Step&ServicingType=ManualCallingServicing")]
	[Description("Политика, определяющая, что для ИР должен быть автоматически проставлен статус Complete.")]
	public sealed class InteractiveAutoCompletePolicy : Policy
	{
		public InteractiveAutoCompletePolicy() : base(nameof(InteractiveAutoCompletePolicy)) { }

	}
}
