using System;

namespace LorreNor.Catalog.Units
{
	/// <summary>
	/// Свойство юнита (ключ - номер свойства, определенный атрибутом-маркером).
	/// </summary>
	public sealed class UnitProperty
	{
		public readonly int Key;

		public readonly string Value;

		public UnitProperty(int key, string value)
		{
			this.Key = key;
			this.Value = value;
		}
	}
}
