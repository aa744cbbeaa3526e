/*
 * Abstract base that adds an overridable ElementType, which reports Abstract unless a subclass
 * overrides it.
 */
namespace LorreNor.ProcessFlow
{
	using System;

	[Serializable]
	public abstract class ModelElement : MetadataElement
	{
		public virtual ElementType ElementType => ElementType.Abstract;

	}
}
