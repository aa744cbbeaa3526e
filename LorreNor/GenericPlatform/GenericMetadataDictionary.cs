/*
 * Keeps a group of containers keyed by name, writable until MakeReadonly is called. While the
 * store is a ConcurrentDictionary, Register and TryRegister add entries and reject duplicate
 * names. MakeReadonly copies the entries into a ReadOnlyDictionary, after which registration and a
 * second MakeReadonly fail with GenericMetadataReadonlyException. TryGet works in both states.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LorreNor.GenericPlatform
{
	[Serializable]
	internal class GenericMetadataDictionary
	{
		/// <summary>
		/// The runtime type of this field is the state: concurrent means open, read-only means
		/// frozen; volatile so other threads see the swap.
		/// </summary>
		private volatile IDictionary<string, GenericMetadataContainer> instances = new ConcurrentDictionary<string, GenericMetadataContainer>();

		public GenericMetadataDictionary(string groupName)
		{
			GroupName = groupName;
		}

		public string GroupName { get; }

		public void Register(GenericMetadataContainer instance)
		{
			if ((instances is ConcurrentDictionary<string, GenericMetadataContainer> dictionary))
			{
				if (!dictionary.TryAdd(instance.Name, instance))
					throw new GenericMetadataDuplicateException($"В группе: [{GroupName}] уже был ранее зарегистрирован элемент с именем: [{instance.Name}]");
			}
			else
				throw new GenericMetadataReadonlyException($"Группа: [{GroupName}] доступна только по чтению");
		}

		/// <summary>
		/// Runs the same checks as Register but returns the failure through exception instead of
		/// throwing it.
		/// </summary>
		public bool TryRegister(GenericMetadataContainer instance, out Exception exception)
		{
			if ((instances is ConcurrentDictionary<string, GenericMetadataContainer> dictionary))
			{
				if (dictionary.TryAdd(instance.Name, instance))
				{
					exception = null;
					return true;
				}
				else
				{
					exception = new GenericMetadataDuplicateException($"В группе: [{GroupName}] уже был ранее зарегистрирован элемент с именем: [{instance.Name}]");
					return false;
				}
			}
			else
			{
				exception = new GenericMetadataReadonlyException($"Группа: [{GroupName}] доступна только по чтению");
				return false;
			}
		}

		public void MakeReadonly()
		{
			if (!(instances is ConcurrentDictionary<string, GenericMetadataContainer> dictionary))
				throw new GenericMetadataReadonlyException($"Группа: [{GroupName}] доступна только по чтению");

			instances = new ReadOnlyDictionary<string, GenericMetadataContainer>(new Dictionary<string, GenericMetadataContainer>(instances));
		}

		public bool TryGet(string name, out GenericMetadataContainer instance)
		{
			return instances.TryGetValue(name, out instance);
		}
	}
}
