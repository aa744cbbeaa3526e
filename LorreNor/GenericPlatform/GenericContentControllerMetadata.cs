/*
 * Describes a content controller and creates its GenericContentControllerContext. With no context
 * type it returns a default context named after the controller. A type unrelated to
 * GenericContentControllerContext fails with an ArgumentException. A compatible type is built by
 * reflection from the name, and any exception from that comes back as the out value.
 * TryCreateContext is virtual so that subclasses, such as the generic settings variant, can add to
 * the created context.
 */
namespace LorreNor.GenericPlatform
{
	using System;
	using LorreNor.Catalog.Units;


	[Serializable]
	class GenericContentControllerMetadata : GenericControlMetadata, IGenericContentControllerMetadata
	{
		public GenericContentControllerMetadata(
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


		public virtual bool TryCreateContext(out GenericContentControllerContext controllerContext, out Exception exception)
		{
			if (this.ContextType == null)
			{
				controllerContext = new GenericContentControllerContext(this.Name);
				exception = null;

				return true;
			}
			else if (!typeof(GenericContentControllerContext).IsAssignableFrom(this.ContextType))
			{
				controllerContext = null;
				exception = new ArgumentException("Переданные метаданные встраиваемого элемента не содержат информации о поддерживаемом контексте");

				return false;
			}
			else
			{
				try
				{
					controllerContext = (GenericContentControllerContext)Activator.CreateInstance(this.ContextType, this.Name);
					exception = null;

					return true;
				}
				catch (Exception ex)
				{
					controllerContext = null;
					exception = ex;

					return false;
				}
			}
		}
	}
}
