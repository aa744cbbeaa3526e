/*
 * Holds a named slot that can receive one attached value. AttachData stores it atomically with
 * Interlocked.CompareExchange, and a second attach throws InvalidOperationException. The
 * non-generic base exposes the name, HasData and the untyped object, so callers can handle
 * containers of mixed data types.
 */
using System;
using System.Threading;

namespace LorreNor.GenericPlatform
{
	[Serializable]
	internal abstract class GenericMetadataContainer
	{
		protected GenericMetadataContainer(string name)
		{
			if (string.IsNullOrWhiteSpace(name))
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(name));

			Name = name;
		}

		public string Name { get; }

		public abstract bool HasData { get; }

		public abstract object DataObject { get; }
	}

	[Serializable]
	internal class GenericMetadataContainer<TAttachedData> : GenericMetadataContainer
	{
		private object dataObject;

		public GenericMetadataContainer(string name) : base(name)
		{ }

		public override bool HasData => Interlocked.CompareExchange(ref dataObject, null, null) != null;

		public TAttachedData Data { get; private set; }

		public override object DataObject => dataObject;

		public void AttachData(TAttachedData data)
		{
			// Attaching null stores nothing, so HasData stays false and a later attach still
			// succeeds.
			if (Interlocked.CompareExchange(ref dataObject, data, null) != null)
				throw new InvalidOperationException($"Элемент с именем: [{Name}] был ранее подтвержден.");
			Data = data;
		}
	}
}
