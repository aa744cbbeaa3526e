/*
 * Names a download policy, optionally with string arguments, and serializes it by hand through
 * ISerializable. Two policies are equal when their names match ignoring case. Arguments take no
 * part in equality or hashing, so policies that differ only in arguments compare equal, for
 * example to the two static instances.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LorreNor.DocumentFlow
{
	[Serializable]
	public sealed class DownloadAttachPolicy : ISerializable
	{
		public static readonly DownloadAttachPolicy ParseSignature = Create("ParseSignature");
		public static readonly DownloadAttachPolicy PrepareForDownload = Create("PrepareForDownload");

		private DownloadAttachPolicy(string name, Dictionary<string, string> arguments = null)
		{
			this.Name = name;
			this.Arguments = arguments;
		}

		/// <summary>
		/// The runtime uses this constructor when deserializing. It reads back the two values that
		/// GetObjectData wrote, under the same names.
		/// </summary>
		DownloadAttachPolicy(SerializationInfo info, StreamingContext context)
		{
			this.Name = info.GetString(nameof(this.Name));
			this.Arguments = (IReadOnlyDictionary<string, string>)info.GetValue(nameof(this.Arguments), typeof(Dictionary<string, string>));
		}

		public static DownloadAttachPolicy Create(string name, Dictionary<string, string> arguments = null)
		{
			return new DownloadAttachPolicy(name, arguments);
		}

		public string Name { get; }

		public IReadOnlyDictionary<string, string> Arguments { get; }

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (object.ReferenceEquals(this, obj))
			{
				return true;
			}
			if ((obj is DownloadAttachPolicy item))
			{
				return string.Equals(this.Name, item.Name, StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		public override int GetHashCode()
		{
			// This uses the same case-insensitive comparer as Equals, so equal policies hash
			// alike. A null name hashes to 0.
			return this.Name == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(nameof(this.Name), this.Name);
			info.AddValue(nameof(this.Arguments), this.Arguments);
		}
	}
}
