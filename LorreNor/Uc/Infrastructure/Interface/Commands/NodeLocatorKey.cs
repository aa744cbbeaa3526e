using System;
using LorreNor.GenericPlatform;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Ключ для поиска узла команды
	/// </summary>
	public sealed class NodeLocatorKey : IEquatable<NodeLocatorKey>
	{
		/// <summary>
		/// Создает ключ поиска
		/// </summary>
		/// <param name="id">ID области видимости</param>
		/// <param name="name">Имя команды</param>
		public NodeLocatorKey(Guid id, string name)
		{
			Id = id;
			Name = name;
		}

		/// <summary>
		/// Имя команды
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// ID сборки, которая определяет локальную область видимости
		/// </summary>
		public Guid Id { get; }

		public bool Equals(NodeLocatorKey other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// Names are compared ordinally, so keys differing only by case are distinct.
			return Id == other.Id && string.Equals(Name, other.Name, StringComparison.Ordinal);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is NodeLocatorKey key)) return false;
			return Equals(key);
		}

		public override int GetHashCode()
		{
			// Uses the same two fields as Equals, so equal keys hash alike and the key is usable
			// in dictionaries.
			return HashCode.Combine(Id, Name);
		}
	}
}
