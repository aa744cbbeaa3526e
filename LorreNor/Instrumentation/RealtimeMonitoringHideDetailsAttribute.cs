using System;
namespace LorreNor.Instrumentation {

	/// <summary>
	/// Атрибут предназначается для скрытия деталей при диагностической информации.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Struct, Inherited = false, AllowMultiple = true)]
	[Obsolete("Данный атрибут более не применим для управления мониторингом.", true)]
	public class RealtimeMonitoringHideDetailsAttribute : RealtimeMonitoringExpandRuleAttribute {

		/// <summary>
		/// Создает атрибут "Скрывающий детали".
		/// </summary>
		public RealtimeMonitoringHideDetailsAttribute()
			: base(0, 2147483647, RealtimeMonitoringExpandDetailsSetting.HideDetails) {
		}
	}
}
