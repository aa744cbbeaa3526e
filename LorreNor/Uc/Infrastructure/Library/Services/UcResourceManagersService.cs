/*
 * Keeps named `ResourceManager`s in a local table and falls back to an optional parent service,
 * forming a chain of lookups. Queries by key or by instance try the local table first and then the
 * parent. `Add` and `Remove` change only the local table. `TryGetObject` and `TryGetString`
 * resolve a manager by name through that chain and cache non-null results per manager name and
 * resource name, so repeated reads skip the `ResourceManager`. The array overloads try the names
 * in order and stop at the first hit.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
	internal class UcResourceManagersService : IUcResourceManagersService
	{
		/// <summary>
		/// May be null, which makes this service the end of the chain.
		/// </summary>
		private readonly IUcResourceManagersService parentManager;
		/// <summary>
		/// Keys are unique in this table; a local key hides a parent entry with the same key.
		/// </summary>
		private readonly Dictionary<string, ResourceManager> managers = new Dictionary<string, ResourceManager>();
		/// <summary>
		/// Cache keyed by manager name, then object name; only non-null values are stored.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, object>> objects = new Dictionary<string, Dictionary<string, object>>();
		/// <summary>
		/// Same two-level cache as `objects`, for strings.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, string>> strings = new Dictionary<string, Dictionary<string, string>>();

		public UcResourceManagersService(IUcResourceManagersService parentManager)
		{
			this.parentManager = parentManager;
		}

		#region IUcResourceManagersService Members

		public void Add(string key, ResourceManager manager)
		{
			// A duplicate key throws `ArgumentException` from `Dictionary.Add`.
			this.managers.Add(key, manager);
		}

		public bool Contains(string key)
		{
			if (this.managers.ContainsKey(key)) return true;
			if (parentManager != null) return parentManager.Contains(key);
			return false;
		}

		public bool Contains(ResourceManager manager)
		{
			if (this.managers.ContainsValue(manager)) return true;
			if (parentManager != null) return parentManager.Contains(manager);
			return false;
		}

		public ResourceManager Get(string key)
		{
			ResourceManager value;
			// A local match wins; the parent is asked only when the key is absent here.
			if (this.managers.TryGetValue(key, out value)) return value;
			if (parentManager != null)
			{
				ResourceManager parentValue = parentManager.Get(key);
				if (parentValue != null) return parentValue;
			}
			// Reached when neither this table nor any parent holds the key.
			throw new KeyNotFoundException("The resource manager with Name: [" + key + "] not found.");
		}

		public bool TryGet(string key, out ResourceManager manager)
		{
			if (this.managers.TryGetValue(key, out manager)) return true;
			if (parentManager != null) return parentManager.TryGet(key, out manager);
			return false;
		}

		public bool Remove(string key)
		{
			// Only the local entry is removed: a parent with the same key still answers
			// afterwards, and values already cached under this name stay in `objects` and
			// `strings`.
			return managers.Remove(key);
		}

		public bool TryGetObject(string managerName, string objectName, out object value)
		{
			if (string.IsNullOrEmpty(managerName)) throw new ArgumentNullException("managerName");
			if (string.IsNullOrEmpty(objectName)) throw new ArgumentNullException("objectName");
			Dictionary<string, object> objectsByManager;
			// A cache bucket is created for the name even if no manager with that name is found
			// below.
			if (!objects.TryGetValue(managerName, out objectsByManager))
			{
				objectsByManager = new Dictionary<string, object>();
				objects.Add(managerName, objectsByManager);
			}
			// On a cache hit the value is returned without touching the `ResourceManager`.
			if (!objectsByManager.TryGetValue(objectName, out value))
			{
				ResourceManager manager;
				if (!TryGet(managerName, out manager)) return false;
				value = manager.GetObject(objectName);
				// Null results are not cached, so a missing resource is asked for again on the
				// next call.
				if (value != null) objectsByManager.Add(objectName, value);
			}
			return (value != null);
		}

		public bool TryGetObject(string[] managerNames, string objectName, out object value)
		{
			if (managerNames == null) throw new ArgumentNullException("managerNames");
			if (string.IsNullOrEmpty(objectName)) throw new ArgumentNullException("objectName");
			// Ensures `value` is null when the array is empty or no name yields the object.
			value = null;
			// Example: for {"A", "B"}, "B" is tried only if "A" has no such object; a null or
			// empty name in the array throws from the single-name overload.
			foreach (string managerName in managerNames)
			{
				if (TryGetObject(managerName, objectName, out value)) return true;
			}
			return false;
		}

		public bool TryGetString(string managerName, string stringName, out string value)
		{
			if (string.IsNullOrEmpty(managerName)) throw new ArgumentNullException("managerName");
			if (string.IsNullOrEmpty(stringName)) throw new ArgumentNullException("stringName");
			Dictionary<string, string> stringsByManager;
			if (!strings.TryGetValue(managerName, out stringsByManager))
			{
				stringsByManager = new Dictionary<string, string>();
				strings.Add(managerName, stringsByManager);
			}
			if (!stringsByManager.TryGetValue(stringName, out value))
			{
				ResourceManager manager;
				if (!TryGet(managerName, out manager)) return false;
				value = manager.GetString(stringName);
				// Only found strings are cached; a missing string is looked up again next time.
				if (value != null) stringsByManager.Add(stringName, value);
			}
			return (value != null);
		}

		public bool TryGetString(string[] managerNames, string stringName, out string value)
		{
			if (managerNames == null) throw new ArgumentNullException("managerNames");
			if (string.IsNullOrEmpty(stringName)) throw new ArgumentNullException("stringName");
			value = null;
			foreach (string managerName in managerNames)
			{
				// First manager in array order that has the string wins.
				if (TryGetString(managerName, stringName, out value)) return true;
			}
			return false;
		}

		#endregion
	}
}
