/*
 * Marks methods as trigger actions. It is not inherited and adds no members to
 * LogicalCatalogTypeAttribute.
 */
using System;
using LorreNor.Catalog;

namespace LorreNor.GenericPlatform.Automation
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	public sealed class TriggerActionAttribute : LogicalCatalogTypeAttribute
	{
		public TriggerActionAttribute()
		{
		}
	}
}
