/*
 * Read-only description of a loadable module: assembly file and name, update location and allowed
 * roles.
 */
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Practices.CompositeUI.Configuration
{
	public interface IModuleInfo
	{
		string AssemblyFile { get; }
		AssemblyName AssemblyName { get; }
		string UpdateLocation { get; }
		IList<string> AllowedRoles { get; }
	}
}
