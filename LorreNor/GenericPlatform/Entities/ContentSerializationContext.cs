/*
 * Remembers which objects already have serialization info in one run and hands out ids in
 * first-seen order.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Entities
{
	internal sealed class ContentSerializationContext
	{
		private readonly Dictionary<object, ContentSerializationInfo> objects;

		private long id;

		public ContentSerializationContext()
		{
			this.objects = new Dictionary<object, ContentSerializationInfo>();
		}

		/// <summary>
		/// The factory gets the current id before it advances. The first new object gets 0 and the
		/// second 1, after which GetId returns 2. A repeated object returns its stored info without
		/// calling the factory.
		/// </summary>
		public ContentSerializationInfo GetOrAdd(object serializationObject, Func<long, ContentSerializationInfo> factory)
		{
			if (!this.objects.TryGetValue(serializationObject, out var value))
			{
				value = factory.Invoke(this.id);
				this.objects.Add(serializationObject, value);
				this.id += 1L;
				return value;
			}
			return value;
		}

		internal long GetId()
		{
			return this.id;
		}
	}
}
