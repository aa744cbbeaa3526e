/*
 * An immutable alert built by the Error, Warning and Info factories. It carries a kind, a message,
 * an optional path and an optional file position. Its hash is computed once, and equality compares
 * all four values, so equal alerts collapse in hash-based sets.
 */
namespace LanneTra.Configuration.Inventory
{
	internal class AlertMessage
	{
		private readonly int hashCode;

		public InventoryAlertKind AlertKind { get; }

		public string Message { get; }
		public string Path { get; }
		public FilePositionInfo FilePositionInfo { get; }

		public AlertMessage(InventoryAlertKind alertKind, string message, string? path = null, FilePositionInfo? filePositionInfo = null)
		{
			this.AlertKind = alertKind;
			this.Message = message;
			this.Path = path;
			this.FilePositionInfo = filePositionInfo;

			// Each value is folded in as hash*397 XOR part, with 0 for a null part; e.g. with kind
			// value k, message hash m and no path or position, the result is ((k*397)^m)*397*397.
			this.hashCode = (int) this.AlertKind;
			this.hashCode = (this.hashCode * 397) ^ (this.Message != null ? this.Message.GetHashCode() : 0);
			this.hashCode = (this.hashCode * 397) ^ (this.Path != null ? this.Path.GetHashCode() : 0);
			this.hashCode = (this.hashCode * 397) ^ (this.FilePositionInfo != null ? this.FilePositionInfo.GetHashCode() : 0);
		}

		public static AlertMessage Error(string message, string? path = null, FilePositionInfo? filePositionInfo = null)
		{
			return new AlertMessage(InventoryAlertKind.Error, message, path, filePositionInfo);
		}

		public static AlertMessage Warning(string message, string? path = null, FilePositionInfo? filePositionInfo = null)
		{
			return new AlertMessage(InventoryAlertKind.Warning, message, path, filePositionInfo);
		}

		public static AlertMessage Info(string message, string? path = null, FilePositionInfo? filePositionInfo = null)
		{
			return new AlertMessage(InventoryAlertKind.Info, message, path, filePositionInfo);
		}

		public override int GetHashCode() => this.hashCode;

		/// <summary>
		/// Strings are compared with ==, which is ordinal and case-sensitive; positions go through
		/// static Equals, so two null positions match.
		/// </summary>
		protected bool Equals(AlertMessage other)
		{
			return this.AlertKind == other.AlertKind && this.Message == other.Message && this.Path == other.Path && Equals(this.FilePositionInfo, other.FilePositionInfo);
		}

		public override bool Equals(object? obj)
		{
			if (obj is null) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The runtime types must match exactly, so a derived instance never equals a base one.
			if (obj.GetType() != this.GetType()) return false;
			return Equals((AlertMessage) obj);
		}
	}
}
