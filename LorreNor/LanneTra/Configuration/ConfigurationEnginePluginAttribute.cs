namespace LanneTra.Configuration
{
	using System;
	using LorreNor.Catalog;
	/// <summary>
	/// Помечает класс плагина движка конфигурации системы.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ConfigurationEnginePluginAttribute : LogicalCatalogTypeAttribute
	{
	}
}
