using System;
using LorreNor.GenericPlatform.Entities;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Инвентарный номер документа на бумажном носителе.
	/// Отображается как "n" + 32 шестнадцатеричные цифры номера + "r2", например n1d4d27c2a94a42fdb6d0c35012a8a0c4r2.
	/// </summary>
	[Serializable]
	[PublishedType("DocumentInventoryNumber", "1.0", DisplayName = @"инвентарный номер документа")]
	public sealed class DocumentInventoryNumber : AbstractPublishingType, IEquatable<DocumentInventoryNumber>
	{
		private readonly Guid inventoryNumber;

		/// <summary>
		/// Неопределённый номер (Guid.Empty).
		/// </summary>
		public DocumentInventoryNumber()
		{
		}

		private DocumentInventoryNumber(Guid inventoryNumber)
		{
			this.inventoryNumber = inventoryNumber;
		}

		/// <summary>
		/// Скалярный (простой) тип.
		/// </summary>
		internal override bool IsPrimitive
		{
			get { return true; }
		}

		public static DocumentInventoryNumber Parse(Guid value)
		{
			return new DocumentInventoryNumber(value);
		}

		/// <summary>
		/// Отображаемый вид номера.
		/// </summary>
		public string ToDisplayString()
		{
			return "n" + this.inventoryNumber.ToString("N") + "r2";
		}

		public override string ToString()
		{
			return ToDisplayString();
		}

		public bool Equals(DocumentInventoryNumber other)
		{
			if (ReferenceEquals(other, null)) return false;
			return this.inventoryNumber.Equals(other.inventoryNumber);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as DocumentInventoryNumber);
		}

		public override int GetHashCode()
		{
			return this.inventoryNumber.GetHashCode();
		}

		public static bool operator ==(DocumentInventoryNumber left, DocumentInventoryNumber right)
		{
			return object.Equals(left, right);
		}

		public static bool operator !=(DocumentInventoryNumber left, DocumentInventoryNumber right)
		{
			return !object.Equals(left, right);
		}
	}
}
