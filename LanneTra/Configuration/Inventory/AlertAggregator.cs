/*
 * Collects inventory alerts in one list in the order they are added; Any reports whether at least
 * one alert of any kind was recorded.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanneTra.Configuration.Inventory
{
	/// <summary>
	/// Собирает сообщения инвентаризации в порядке поступления.
	/// </summary>
	internal sealed class AlertAggregator
	{
		private readonly List<AlertMessage> alerts = new List<AlertMessage>();

		public IReadOnlyList<AlertMessage> Alerts => alerts;

		public void Add(AlertMessage alert) => alerts.Add(alert);

		/// <summary>
		/// Builds the Critical message directly, while Error goes through the AlertMessage.Error
		/// factory.
		/// </summary>
		public void Critical(string message, string path = null, FilePositionInfo filePositionInfo = null) =>
			alerts.Add(new AlertMessage(InventoryAlertKind.Critical, message, path, filePositionInfo));

		public void Error(string message, string path = null, FilePositionInfo filePositionInfo = null) =>
			alerts.Add(AlertMessage.Error(message, path, filePositionInfo));

		public bool Any() => alerts.Count > 0;
	}
}
