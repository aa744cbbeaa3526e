using System;
using System.Diagnostics;
using LorreNor.Catalog.Units;

namespace LorreNor.DocumentFlow
{
	/// <summary>Content Controller specification.</summary>
	[DebuggerDisplay("ContentControllerDescriptor: {Name}, ControllerType={ControllerType}, ControllerKind={ControllerKind}")]
	public abstract class ContentControllerDescriptor
	{
		/// <summary>
		/// The constructor is internal, so only this assembly can derive from the class. Only
		/// descriptor is checked; the other arguments are stored as given and may be null.
		/// </summary>
		internal ContentControllerDescriptor(IUnitDescriptor descriptor, Type contentType, string controllerTypeName, Type controllerType, string controllerKind)
		{
			if (descriptor == null) throw new ArgumentNullException("descriptor");
			// UnitName is read once here, so a later change on the descriptor does not change
			// Name.
			Name = descriptor.UnitName;
			ContentType = contentType;
			ControllerTypeName = controllerTypeName;
			ControllerType = controllerType;
			ControllerKind = controllerKind;
		}

		/// <summary>Name is UnitName in Catalog.</summary>
		public string Name { get; private set; }
		/// <summary>Specifies the contract that current controller responds to.</summary>
		public Type ContentType { get; private set; }
		/// <summary><see cref="ControllerType"/> string representation.</summary>
		public string ControllerTypeName { get; private set; }
		/// <summary>Controller type implementing <see cref="ContentType"/>.</summary>
		public Type ControllerType { get; private set; }
		/// <summary>Controller kind determines wether this is a document or attach controller.</summary>
		public string ControllerKind { get; private set; }
	}
}
