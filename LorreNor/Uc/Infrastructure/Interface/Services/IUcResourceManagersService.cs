/*
 * Keyed store of ResourceManager instances with add, lookup, membership and removal, plus Try
 * lookups of an object or a string by manager name and entry name.
 */
using System.Resources;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	public interface IUcResourceManagersService
	{
		void Add(string key, ResourceManager manager);

		bool Contains(string key);

		bool Contains(ResourceManager manager);

		ResourceManager Get(string key);

		bool TryGet(string key, out ResourceManager manager);

		bool Remove(string key);

		bool TryGetObject(string managerName, string objectName, out object value);

		/// <summary>
		/// The array overloads take several manager names for a single object or string lookup.
		/// </summary>
		bool TryGetObject(string[] managerNames, string objectName, out object value);

		bool TryGetString(string managerName, string stringName, out string value);

		bool TryGetString(string[] managerNames, string stringName, out string value);
	}
}
