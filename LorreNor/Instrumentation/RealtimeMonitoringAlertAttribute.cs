using System;

namespace LorreNor.Instrumentation {

	/// <summary>
	/// Настройка отдачи Alert'ов на ReltimeMonitoring.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
	[Obsolete("Данный атрибут более не применим для управления мониторингом.", true)]
	public class RealtimeMonitoringAlertAttribute : Attribute {

		/// <summary>
		/// Инициализирует атрибут.
		/// </summary>
		/// <param name="alert">Имя Alert'а.</param>
		public RealtimeMonitoringAlertAttribute(string alert) {
			// The type is marked Obsolete with error set to true, so any code that applies this
			// attribute fails to compile. The constructor only keeps the name.
			this.Alert = alert;
		}

		/// <summary>
		/// Имя Alert'а.
		/// </summary>
		public string Alert {
			get;
			set;
		}
	}
}
