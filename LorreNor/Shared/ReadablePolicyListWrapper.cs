using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LorreNor.Shared
{
	/// <summary>
	/// Данный адаптер нужен только для того,
	/// что бы не реализовывать <see cref="IReadablePolicyList{T}"/>
	/// в классах
	/// </summary>
	/// <typeparam name="TPolicyOutput">К какому типу будем приводить</typeparam>
	/// <typeparam name="TPolicyInput">От какого типа будем приводить</typeparam>
	[Serializable]
	public sealed class ReadablePolicyListWrapper<TPolicyOutput, TPolicyInput> : IReadablePolicyList<TPolicyOutput>
		where TPolicyOutput : IPolicy
		where TPolicyInput : IPolicy
	{
		/// <summary>
		/// The wrapper holds no entries of its own; every lookup, count and enumeration reads this
		/// source list at call time.
		/// </summary>
		private readonly IReadablePolicyList<TPolicyInput> sourcePolicyList;
		private readonly Converter<TPolicyInput, TPolicyOutput> converter;

		public ReadablePolicyListWrapper(IReadablePolicyList<TPolicyInput> sourcePolicyList, Converter<TPolicyInput, TPolicyOutput> converter)
		{
			if (sourcePolicyList == null) throw new ArgumentNullException("sourcePolicyList");
			if (converter == null) throw new ArgumentNullException("converter");
			this.sourcePolicyList = sourcePolicyList;
			this.converter = converter;
		}

		public TPolicyOutput Get(object key)
		{
			return Get(key, false);
		}

		public TPolicyOutput Get(object key, bool localOnly)
		{
			if (key == null) throw new ArgumentNullException("key");
			var value = sourcePolicyList.Get(key, localOnly);
			// The converter runs on every successful lookup, so a converter that builds objects
			// yields a new output per call.
			return converter(value);
		}

		public bool TryGet(object key, out TPolicyOutput item)
		{
			return TryGet(key, out item, false);
		}

		public bool TryGet(object key, out TPolicyOutput item, bool localOnly)
		{
			item = default(TPolicyOutput);
			TPolicyInput sourceType;
			// On a miss the converter is never called and item stays at its default.
			if (!sourcePolicyList.TryGet(key, out sourceType, localOnly)) return false;

			item = converter(sourceType);
			return true;
		}

		public Type PolicyInterfaceType
		{
			get { return typeof(TPolicyOutput); }
		}

		public int Count
		{
			get { return sourcePolicyList.Count; }
		}

		/// <summary>
		/// Определяет, содержит ли коллекция элемент с указанным ключом
		/// </summary>
		/// <param name="key">Ключ</param>
		/// <returns>true, если элемент имеется в этой коллекции, иначе - false.</returns>
		public bool Contains(object key)
		{
			return Contains(key, false);
		}

		/// <summary>
		/// Определяет, содержит ли коллекция элемент с указанным ключом
		/// </summary>
		/// <param name="key">Ключ</param>
		/// <param name="localOnly">Искать только локально</param>
		/// <returns>true, если элемент имеется в этой коллекции, иначе - false.</returns>
		public bool Contains(object key, bool localOnly)
		{
			return sourcePolicyList.Contains(key, localOnly);
		}

		IPolicy IReadablePolicyList.Get(object key)
		{
			return Get(key);
		}

		IPolicy IReadablePolicyList.Get(object key, bool localOnly)
		{
			return Get(key, localOnly);
		}

		public bool TryGet(object key, out IPolicy item)
		{
			return TryGet(key, out item, false);
		}

		public bool TryGet(object key, out IPolicy item, bool localOnly)
		{
			item = null;
			TPolicyOutput output;
			if (!TryGet(key, out output, localOnly)) return false;
			item = output;
			return true;
		}

		public IEnumerator GetEnumerator()
		{
			// The non-generic enumerator yields converted values only, without keys, unlike the
			// generic one below.
			var list = sourcePolicyList.Select(pair => converter(pair.Value)).ToList();
			return list.GetEnumerator();
		}

		IEnumerator<KeyValuePair<object, TPolicyOutput>> IEnumerable<KeyValuePair<object, TPolicyOutput>>.GetEnumerator()
		{
			// Both enumerators convert every entry up front and iterate a snapshot, so later
			// changes to the source are not seen; a key the source yields twice makes ToDictionary
			// throw.
			var dictionary = sourcePolicyList.ToDictionary(pair => pair.Key, pair => converter(pair.Value));
			return dictionary.GetEnumerator();
		}
	}
}
