/*
 * Describes an embeddable control and builds its runtime context from that description.
 * TryCreateContext chooses by the ContextType held in the base metadata. With no context type it
 * returns a plain GenericControlContext. A type that does not derive from GenericControlContext is
 * rejected. Any other type is instantiated by reflection with the control name as its only
 * constructor argument.
 */
namespace LorreNor.GenericPlatform
{
	using System;
	using System.Reflection;
	using LorreNor.Catalog.Units;


	[Serializable]
	sealed class GenericContentControlMetadata : GenericControlMetadata, IGenericControlMetadata
	{
		public GenericContentControlMetadata(
						string name,
						string unitAddress,
						string masterTypeName,
						string modelTypeName,
						string contextTypeName,
						string description,
						IUnitDescriptor unitDescriptor)
			: base(name, unitAddress, masterTypeName, modelTypeName, contextTypeName, description, unitDescriptor)
		{
		}


		public bool TryCreateContext(out GenericControlContext controlContext, out Exception exception)
		{
			if (this.ContextType == null)
			{
				controlContext = new GenericControlContext(this.Name);
				exception = null;

				return true;
			}
			else if (!typeof(GenericControlContext).IsAssignableFrom(this.ContextType))
			{
				controlContext = null;
				exception = new ArgumentException("Переданные метаданные встраиваемого элемента не содержат информации о поддерживаемом контексте");

				return false;
			}
			else
			{
				try
				{
					// Activator needs a constructor that takes one string. If the constructor is
					// missing or throws, the catch below returns false with that exception and a
					// null context.
					controlContext = (GenericControlContext)Activator.CreateInstance(this.ContextType, this.Name);
					exception = null;

					return true;
				}
				catch (Exception ex)
				{
					controlContext = null;
					exception = ex;

					return false;
				}
			}
		}
	}
}
