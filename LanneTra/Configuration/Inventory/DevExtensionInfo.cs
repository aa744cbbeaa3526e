/*
 * Holds the declaration path, type, name, version and timestamp of one inventoried developer
 * extension; the debugger shows it as Type|Name|Version.
 */
using System.Diagnostics;

namespace LanneTra.Configuration.Inventory
{
	[DebuggerDisplay("{" + nameof(Type) + "}|{" + nameof(Name) + "}|{" + nameof(Version) + "}")]
	internal sealed class DevExtensionInfo
	{
		public DevExtensionInfo(string declarationFilePath, string type, string name, SemanticVersion version, long timestamp)
		{
			this.DeclarationFilePath = declarationFilePath;
			this.Type = type;
			this.Name = name;
			this.Version = version;
			this.Timestamp = timestamp;
		}

		public string DeclarationFilePath { get; }
		public string Type { get; }
		public string Name { get; }
		public SemanticVersion Version { get; }
		/// <summary>
		/// A DateTime encoded with ToBinary by the code that creates these objects.
		/// </summary>
		public long Timestamp { get; }
	}
}
