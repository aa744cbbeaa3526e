/*
 * Marks classes as visitor triggers, optionally with a name and batch list. Name is fixed by the
 * constructor, while Batch stays settable.
 */
using System;
using LorreNor.Catalog;

namespace LorreNor.GenericPlatform.Automation
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class VisitorTriggerAttribute : LogicalCatalogTypeAttribute
	{
		public string Name { get; }

		public string[] Batch { get; set; }

		public VisitorTriggerAttribute()
		{
		}

		public VisitorTriggerAttribute(string name)
		{
			this.Name = name;
		}
	}
}
