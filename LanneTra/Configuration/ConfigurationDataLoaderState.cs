/*
 * Tracks the changesets and extensions registered for one work directory, together with the values
 * zit and zv and a running change counter, and computes a SHA-1 fingerprint of all of it.
 * Registration calls (AddOrUpdateChangeset, AddOrUpdateExtension, MarkChangesetUsed,
 * MarkExtensionUsed) add or refresh items and put their ids in the alive sets. SoftReset clears
 * the change flags and every alive mark. Stabilize then sets to Removed each item that was not
 * marked alive again. Every counted change advances the shared ChangeVersion counter, which also
 * stamps new items and is fed into the hash. The nested types are the stored items, their
 * registration inputs and their configuration bundles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration {
	[DebuggerDisplay("(ConfigurationLoaderState) Zero: {zit} / {zv} / {zeroHasChanges} - Version: {version.Value} - Changesets: {changesets.Count} / {aliveChangesets.Count} / {changesetsHasChanges} - Extensions: {extensions.Count} / {aliveExtensions.Count} / {extensionsHasChanges} ")]
	internal sealed class ConfigurationDataLoaderState {
		/// <summary>
		/// This string is written into every hash, so changing it changes every fingerprint.
		/// </summary>
		private static readonly string SupportedFormat = "1.0.0";

		private readonly string basePath;

		/// <summary>
		/// zit and zv both go into the hash. Setting either through its property to a different
		/// value raises zeroHasChanges.
		/// </summary>
		private long zit;

		private long zv;

		/// <summary>
		/// A single counter starts at lv and is shared by both item kinds. Each counted change
		/// calls Inc, so its Value only grows for the lifetime of this instance.
		/// </summary>
		private readonly ChangeVersion version;

		/// <summary>
		/// Keyed by item id. Stabilize keeps entries here with status Removed; only RemoveChangeset
		/// deletes them.
		/// </summary>
		private readonly Dictionary<string, ChangesetItem> changesets;

		private readonly Dictionary<string, ExtensionItem> extensions;

		/// <summary>
		/// Holds the ids registered or marked used since the last SoftReset, kept in step with each
		/// item's IsAlive flag by this class's methods.
		/// </summary>
		private readonly HashSet<string> aliveChangesets;

		private readonly HashSet<string> aliveExtensions;

		private bool extensionsHasChanges;

		private bool changesetsHasChanges;

		private bool zeroHasChanges;

		private XDocument document;

		private string hash;

		public ConfigurationDataLoaderState(
			string workDir,
			long zit,
			long zv,
			long lv,
			string applicationInventoryHash,
			ISemanticVersion algorithmsVersion
		) {
			this.basePath = workDir;
			this.zit = zit;
			this.zv = zv;

			this.version = new ChangeVersion(lv);
			this.ApplicationInventoryHash = applicationInventoryHash;
			this.AlgorithmsVersion = algorithmsVersion;

			this.changesets = new Dictionary<string, ChangesetItem>();
			this.extensions = new Dictionary<string, ExtensionItem>();

			this.aliveChangesets = new HashSet<string>();
			this.aliveExtensions = new HashSet<string>();

			// Starting true makes a new state report HasChanges until the first SoftReset.
			this.extensionsHasChanges = true;
			this.changesetsHasChanges = true;
			this.zeroHasChanges = true;
		}

		public string ApplicationInventoryHash { get; }

		public long Version => this.version.Value;

		public ISemanticVersion AlgorithmsVersion { get; private set; }

		/// <summary>
		/// This is a live view over the dictionary values, not a copy, so it reflects later adds
		/// and removals.
		/// </summary>
		public IReadOnlyCollection<ChangesetItem> Changesets => this.changesets.Values;

		/// <summary>
		/// Returns the internal set itself. A caller that adds or removes ids changes this state's
		/// alive set but not the items' IsAlive flags.
		/// </summary>
		public ISet<string> AliveChangesets => this.aliveChangesets;

		public IReadOnlyCollection<ExtensionItem> Extensions => this.extensions.Values;

		public ISet<string> AliveExtensions => this.aliveExtensions;

		public XDocument Document => this.document;

		public string Hash => this.hash;

		public long Zit {
			get => this.zit;
			// Only a real change of value raises the flag, so assigning the same number leaves
			// HasChanges as it was.
			set {
				if (this.zit != value) {
					this.zit = value;
					this.zeroHasChanges = true;
				}
			}
		}

		public long Zv {
			get => this.zv;
			set {
				if (this.zv != value) {
					this.zv = value;
					this.zeroHasChanges = true;
				}
			}
		}

		/// <summary>
		/// True if any of the three parts changed since construction or the last SoftReset.
		/// </summary>
		public bool HasChanges => this.zeroHasChanges || this.changesetsHasChanges || this.ExtensionsHasChanges;

		public bool ExtensionsHasChanges => this.extensionsHasChanges;

		public bool ChangesetsHasChanges => this.changesetsHasChanges;

		public bool ZeroHasChanges => this.zeroHasChanges;

		/// <summary>
		/// Registers an extension by Id and returns whether anything counted as a change; extension
		/// receives the stored item either way. A new item copies all fields, gets the
		/// "./"-prefixed directory and takes the next counter value as its Version. For an existing
		/// item, only a different directory or status counts as a change. Timestamp is copied
		/// without counting, and fields such as Source or ConfigurationBundle are left as they
		/// were.
		/// </summary>
		public bool AddOrUpdateExtension(RegisterExtensionItem item, out ExtensionItem extension) {
			var hasChanges = false;

			if (!this.extensions.TryGetValue(item.Id, out extension)) {
				var result = new ExtensionItem(true) {
					Id = item.Id,
					Source = item.Source,
					ItemStatus = item.ItemStatus,
					ItemType = item.ItemType,
					Directory = $".{Path.DirectorySeparatorChar}{item.Directory}",
					Timestamp = item.Timestamp,
					ExtensionType = item.ExtensionType,
					ExtensionName = item.ExtensionName,
					ExtensionVersion = item.ExtensionVersion,
					ConfigurationBundle = item.ConfigurationBundle,
					Version = this.version.Inc(),
				};
				this.extensions[item.Id] = result;

				hasChanges = true;
				extension = result;
			} else {
				extension.IsAlive = true;

				// DirectoryName strips the prefix so it can be compared with the bare registered
				// name. For example, a stored "./ext1" and an item "ext1" are equal, so there is
				// no change.
				if (extension.DirectoryName != item.Directory) {
					hasChanges = true;
					extension.Directory = $".{Path.DirectorySeparatorChar}{item.Directory}";
				}

				if (extension.ItemStatus != item.ItemStatus) {
					hasChanges = true;
					extension.ItemStatus = item.ItemStatus;
				}

				if (extension.Timestamp != item.Timestamp) {
					extension.Timestamp = item.Timestamp;
				}

				// Only the shared counter advances here; the existing item's own Version field
				// keeps its old value.
				if (hasChanges) {
					this.version.Inc();
				}
			}

			// The id is marked alive even when nothing changed, so Stabilize will not turn this
			// item to Removed.
			this.aliveExtensions.Add(item.Id);
			this.extensionsHasChanges |= hasChanges;
			return hasChanges;
		}

		/// <summary>
		/// Follows the same scheme as AddOrUpdateExtension, with a different Message also counted
		/// as a change. Retry is overwritten on every call without counting. New items start with
		/// empty cNumbers and a TemplateDirectory of the directory plus a "t" subfolder; for
		/// example, "abc" gives "./abc/t" with a slash separator.
		/// </summary>
		public bool AddOrUpdateChangeset(RegisterChangesetItem item, out ChangesetItem changeset) {
			var hasChanges = false;

			if (!this.changesets.TryGetValue(item.Id, out changeset)) {
				var result = new ChangesetItem(true) {
					Id = item.Id,
					Source = item.Source,
					Timestamp = item.Timestamp,
					ItemStatus = item.ItemStatus,
					Message = item.Message,
					Directory = $".{Path.DirectorySeparatorChar}{item.Directory}",
					TemplateDirectory = $".{Path.DirectorySeparatorChar}{item.Directory}{Path.DirectorySeparatorChar}t",
					ChangesetType = item.ChangesetType,
					Retry = item.Retry,
					ConfigurationBundle = item.ConfigurationBundle,
					Version = this.version.Inc(),
					cNumbers = Array.Empty<long>()
				};

				this.changesets[item.Id] = result;

				hasChanges = true;
				changeset = result;
			} else {
				changeset.IsAlive = true;
				changeset.Retry = item.Retry;

				if (changeset.DirectoryName != item.Directory) {
					changeset.Directory = $".{Path.DirectorySeparatorChar}{item.Directory}";
					changeset.TemplateDirectory = $".{Path.DirectorySeparatorChar}{item.Directory}{Path.DirectorySeparatorChar}t";
					hasChanges = true;
				}

				if (changeset.ItemStatus != item.ItemStatus) {
					hasChanges = true;
					changeset.ItemStatus = item.ItemStatus;
				}

				if (changeset.Timestamp != item.Timestamp) {
					changeset.Timestamp = item.Timestamp;
				}

				if (changeset.Message != item.Message) {
					hasChanges = true;
					changeset.Message = item.Message;
				}

				if (hasChanges) {
					this.version.Inc();
				}
			}

			this.aliveChangesets.Add(item.Id);
			this.changesetsHasChanges |= hasChanges;
			return hasChanges;
		}

		/// <summary>
		/// Revives a known changeset without re-registering it. Unknown ids are ignored, and
		/// neither the change flag nor the counter moves.
		/// </summary>
		public void MarkChangesetUsed(string changesetId) {
			if (this.changesets.TryGetValue(changesetId, out var changeset)) {
				if (!changeset.IsAlive) {
					changeset.IsAlive = true;
					this.aliveChangesets.Add(changesetId);
				}
			}
		}

		/// <summary>
		/// Replaces the stored cNumbers when the new collection has a different count or holds a
		/// value the stored array lacks. For example, stored [1,2] and new [2,1] have the same
		/// count with both values present, so nothing changes. With new [1,3], the 3 is missing, so
		/// the array is replaced, the item takes the next counter value as Version and the
		/// changeset flag is raised. Unknown ids are ignored.
		/// </summary>
		public void UpdateChangesetCNumbers(string changesetId, IReadOnlyCollection<long> cNumbers) {
			if (!this.changesets.TryGetValue(changesetId, out var changeset)) {
				return;
			}

			if (changeset.cNumbers.Length != cNumbers.Count) {
				changeset.cNumbers = cNumbers.ToArray();
				changeset.Version = this.version.Inc();
				this.changesetsHasChanges = true;
				return;
			}

			foreach (var cNumber in cNumbers) {
				if (!changeset.cNumbers.Contains(cNumber)) {
					changeset.cNumbers = cNumbers.ToArray();
					changeset.Version = this.version.Inc();
					this.changesetsHasChanges = true;

					return;
				}
			}
		}

		/// <summary>
		/// Deletes the entry outright, unlike Stabilize, which keeps it with status Removed. An
		/// unknown id changes nothing.
		/// </summary>
		public void RemoveChangeset(string changesetId) {
			if (this.changesets.Remove(changesetId)) {
				this.changesetsHasChanges = true;
				this.aliveChangesets.Remove(changesetId);
				this.version.Inc();
			}
		}

		public bool TryGetChangeset(string changesetId, out ChangesetItem changeset) {
			return this.changesets.TryGetValue(changesetId, out changeset);
		}

		public void MarkExtensionUsed(string extensionId) {
			if (this.extensions.TryGetValue(extensionId, out var extension)) {
				if (!extension.IsAlive) {
					extension.IsAlive = true;
					this.aliveExtensions.Add(extensionId);
				}
			}
		}

		public bool TryGetExtension(string extensionId, out ExtensionItem extension) {
			return this.extensions.TryGetValue(extensionId, out extension);
		}

		public void RemoveExtension(string extensionId) {
			if (this.extensions.Remove(extensionId)) {
				this.extensionsHasChanges = true;
				this.aliveExtensions.Remove(extensionId);
				this.version.Inc();
			}
		}

		/// <summary>
		/// Sets every stored item whose IsAlive is false to Removed, raising the matching flag and
		/// advancing the counter once per item. Items already Removed are skipped, so a second call
		/// counts nothing again.
		/// </summary>
		public void Stabilize() {
			foreach (var extension in this.extensions.Values) {
				if (!extension.IsAlive && extension.ItemStatus != ItemStatus.Removed) {
					extension.ItemStatus = ItemStatus.Removed;
					this.extensionsHasChanges = true;
					this.version.Inc();
				}
			}

			foreach (var changeset in this.changesets.Values) {
				if (!changeset.IsAlive && changeset.ItemStatus != ItemStatus.Removed) {
					changeset.ItemStatus = ItemStatus.Removed;
					this.changesetsHasChanges = true;
					this.version.Inc();
				}
			}
		}

		public bool ContainsChangeset(string changesetId) {
			return this.changesets.ContainsKey(changesetId);
		}

		public bool ContainsExtension(string changesetId, ItemStatus status = ItemStatus.Success) {
			return this.extensions.ContainsKey(changesetId);
		}

		/// <summary>
		/// Starts a new round: clears the three flags and every alive mark, but keeps the items,
		/// their statuses and the counter. Until items are registered or marked used again, a
		/// following Stabilize would set all of them to Removed.
		/// </summary>
		public void SoftReset() {
			this.changesetsHasChanges = false;
			this.extensionsHasChanges = false;
			this.zeroHasChanges = false;

			this.aliveChangesets.Clear();
			this.aliveExtensions.Clear();

			foreach (var extension in this.extensions.Values) {
				extension.IsAlive = false;
			}

			foreach (var changeset in this.changesets.Values) {
				changeset.IsAlive = false;
			}
		}

		/// <summary>
		/// Feeds a fixed sequence of labels and values into one incremental SHA-1: format,
		/// algorithms version, inventory hash, base path, zit, zv and the counter, then changesets
		/// and extensions. Both lists are sorted by Id, so dictionary order does not affect the
		/// result. Returns 40 lowercase hex characters, or null after logging if any step throws,
		/// for example on a null AlgorithmsVersion or inventory hash.
		/// </summary>
		public string GetHashCode(ISharedConfigLogContext logContext) {
			string hash = null;
			logContext.Verbose("Расчёт хеш-кода ConfigurationDataLoaderState");
			try {
				using (var hashAlgorithm = SHA1.Create()) {
					AddToHash(hashAlgorithm, "prepared");
					AddToHash(hashAlgorithm, "format");
					AddToHash(hashAlgorithm, SupportedFormat);
					AddToHash(hashAlgorithm, "algorithmsVersion");
					AddToHash(hashAlgorithm, this.AlgorithmsVersion.ToString());
					AddToHash(hashAlgorithm, "inventoryHash");
					AddToHash(hashAlgorithm, this.ApplicationInventoryHash);

					AddToHash(hashAlgorithm, "base-path");
					AddToHash(hashAlgorithm, this.basePath);
					AddToHash(hashAlgorithm, "zit");
					AddToHash(hashAlgorithm, this.zit.ToString());
					AddToHash(hashAlgorithm, "zv");
					AddToHash(hashAlgorithm, this.zv.ToString());
					AddToHash(hashAlgorithm, "lv");
					AddToHash(hashAlgorithm, this.version.Value.ToString());

					AddToHash(hashAlgorithm, "changes");
					foreach (var changeset in this.changesets.Values.OrderBy(ch => ch.Id)) {
						WriteChangesetItem(hashAlgorithm, changeset);
					}

					AddToHash(hashAlgorithm, "extensions");
					foreach (var extension in this.extensions.Values.OrderBy(ext => ext.Id)) {
						WriteExtensionItem(hashAlgorithm, extension);
					}

					// The empty final block completes the digest so that Hash can be read.
					hashAlgorithm.TransformFinalBlock(Array.Empty<byte>(), 0, 0);

					// BitConverter gives dash-separated uppercase pairs such as "0A-FF"; removing
					// the dashes and lowering the case yields "0aff".
					hash = BitConverter.ToString(hashAlgorithm.Hash).Replace("-", "").ToLower();
				}
			} catch (Exception exception) {
				logContext.Error($"Исключение при расчёте хеш-кода ConfigurationDataLoaderState: [{exception}].");
			}

			return hash;
		}

		/// <summary>
		/// Adds the UTF-8 bytes to the running digest. Passing the same array as the output buffer
		/// only copies the bytes onto themselves. A null string throws, which GetHashCode catches.
		/// </summary>
		private static void AddToHash(SHA1 hashAlgorithm, string data) {
			var bytes = Encoding.UTF8.GetBytes(data);
			hashAlgorithm.TransformBlock(bytes, 0, bytes.Length, bytes, 0);
		}

		/// <summary>
		/// Besides hashing, this sets ItemStatus to Removed on any changeset that is not alive.
		/// Computing a hash can therefore change a stored status without raising a flag or
		/// advancing the counter. Directory, TemplateDirectory and Message are hashed only when
		/// they are not null or whitespace.
		/// </summary>
		private static void WriteChangesetItem(SHA1 hashAlgorithm, ChangesetItem changesetItem) {
			AddToHash(hashAlgorithm, "item");
			if (!changesetItem.IsAlive) {
				changesetItem.ItemStatus = ItemStatus.Removed;
			}

			AddToHash(hashAlgorithm, "status");
			AddToHash(hashAlgorithm, changesetItem.ItemStatus.ToString());
			AddToHash(hashAlgorithm, "id");
			AddToHash(hashAlgorithm, changesetItem.Id);
			AddToHash(hashAlgorithm, "type");
			AddToHash(hashAlgorithm, changesetItem.ChangesetType);
			AddToHash(hashAlgorithm, "source");
			AddToHash(hashAlgorithm, changesetItem.Source);
			AddToHash(hashAlgorithm, "timestamp");
			AddToHash(hashAlgorithm, changesetItem.Timestamp.ToString());
			AddToHash(hashAlgorithm, "c.version");
			AddToHash(hashAlgorithm, changesetItem.Version.ToString());

			if (!string.IsNullOrWhiteSpace(changesetItem.Directory)) {
				AddToHash(hashAlgorithm, "directory");
				AddToHash(hashAlgorithm, changesetItem.Directory);
			}

			if (!string.IsNullOrWhiteSpace(changesetItem.TemplateDirectory)) {
				AddToHash(hashAlgorithm, "templateDirectory");
				AddToHash(hashAlgorithm, changesetItem.TemplateDirectory);
			}

			if (!string.IsNullOrWhiteSpace(changesetItem.Message)) {
				AddToHash(hashAlgorithm, "message");
				AddToHash(hashAlgorithm, changesetItem.Message);
			}
		}

		/// <summary>
		/// Has the same status side effect as WriteChangesetItem. Here Directory is always hashed.
		/// The three extension fields are skipped only when null, so an empty string still adds its
		/// label.
		/// </summary>
		private static void WriteExtensionItem(SHA1 hashAlgorithm, ExtensionItem extensionItem) {
			AddToHash(hashAlgorithm, "item");

			if (!extensionItem.IsAlive) {
				extensionItem.ItemStatus = ItemStatus.Removed;
			}

			AddToHash(hashAlgorithm, "status");
			AddToHash(hashAlgorithm, extensionItem.ItemStatus.ToString());
			AddToHash(hashAlgorithm, "id");
			AddToHash(hashAlgorithm, extensionItem.Id);
			AddToHash(hashAlgorithm, "type");
			AddToHash(hashAlgorithm, extensionItem.ItemType);
			AddToHash(hashAlgorithm, "source");
			AddToHash(hashAlgorithm, extensionItem.Source);
			AddToHash(hashAlgorithm, "directory");
			AddToHash(hashAlgorithm, extensionItem.Directory);
			AddToHash(hashAlgorithm, "timestamp");
			AddToHash(hashAlgorithm, extensionItem.Timestamp.ToString());

			AddToHash(hashAlgorithm, "c.version");
			AddToHash(hashAlgorithm, extensionItem.Version.ToString());

			if (extensionItem.ExtensionType != null) {
				AddToHash(hashAlgorithm, "extType");
				AddToHash(hashAlgorithm, extensionItem.ExtensionType);
			}

			if (extensionItem.ExtensionName != null) {
				AddToHash(hashAlgorithm, "extName");
				AddToHash(hashAlgorithm, extensionItem.ExtensionName);
			}

			if (extensionItem.ExtensionVersion != null) {
				AddToHash(hashAlgorithm, "extVersion");
				AddToHash(hashAlgorithm, extensionItem.ExtensionVersion);
			}
		}

		/// <summary>
		/// A counter with a fixed starting value. Inc pre-increments and returns the new value; for
		/// example, starting at 5, the first Inc returns 6, and Reset goes back to 5.
		/// </summary>
		private sealed class ChangeVersion {
			private readonly long init;

			private long current;

			public ChangeVersion(long value) {
				this.init = value;
				this.current = value;
			}

			public long Value => this.current;

			public void Reset() {
				this.current = this.init;
			}

			public long Inc() {
				return ++this.current;
			}
		}

		internal enum ItemStatus {
			Success,

			Error,

			Removed,

			Unknown
		}

		internal sealed class ChangesetItem {
			/// <summary>
			/// This is "." plus the platform separator, the same prefix the AddOrUpdate methods put
			/// in front of registered directories.
			/// </summary>
			private readonly string CurrentDirectory = $".{Path.DirectorySeparatorChar}";

			public bool IsAlive;
			public ItemStatus ItemStatus;
			public string Id;
			public string Source;
			public long Timestamp;
			public string Directory;
			public string TemplateDirectory;
			public string Message;
			public string ChangesetType;
			public bool Retry;
			public ChangesetConfigurationBundle ConfigurationBundle;
			public long Version;
			public long[] cNumbers;

			/// <summary>
			/// cNumbers starts empty, never null, so UpdateChangesetCNumbers can read its Length
			/// without a check.
			/// </summary>
			public ChangesetItem(bool alive) {
				this.IsAlive = alive;
				this.cNumbers = Array.Empty<long>();
			}

			public bool IsRemoved => this.ItemStatus == ItemStatus.Removed;

			public bool IsFailed => this.ItemStatus == ItemStatus.Error;

			/// <summary>
			/// Returns Directory without a leading "." plus separator. For example, "./abc" gives
			/// "abc" and "abc" stays "abc"; a null Directory throws.
			/// </summary>
			public string DirectoryName {
				get {
					if (this.Directory.StartsWith(this.CurrentDirectory)) {
						var start = this.CurrentDirectory.Length;
						return this.Directory.Substring(start);
					}

					return this.Directory;
				}
			}
		}

		/// <summary>
		/// Empty is one shared instance holding its own empty list.
		/// </summary>
		internal sealed class ChangesetConfigurationBundle {
			public readonly List<ConfigurationVariableAppointment> Appointments;

			private ChangesetConfigurationBundle() {
				this.Appointments = new List<ConfigurationVariableAppointment>();
			}

			/// <summary>
			/// The list passed in is stored as the same reference, not copied.
			/// </summary>
			public ChangesetConfigurationBundle(List<ConfigurationVariableAppointment> appointments) {
				this.Appointments = appointments;
			}

			public static readonly ChangesetConfigurationBundle Empty = new ChangesetConfigurationBundle();
		}

		/// <summary>
		/// Input for AddOrUpdateChangeset. Directory here is the bare name, without the "./" prefix
		/// the stored item gets.
		/// </summary>
		internal readonly struct RegisterChangesetItem {
			public readonly string Id;

			public readonly string Source;

			public readonly string ChangesetType;

			public readonly ItemStatus ItemStatus;

			public readonly long Timestamp;

			public readonly string Directory;

			public readonly string Message;

			public readonly bool Retry;

			public readonly ChangesetConfigurationBundle ConfigurationBundle;

			public RegisterChangesetItem(string id, string source, string changesetType, ItemStatus itemStatus, long timestamp, string directory, string message, bool retry, ChangesetConfigurationBundle configurationBundle) {
				this.Id = id;
				this.Source = source;
				this.ItemStatus = itemStatus;
				this.Timestamp = timestamp;
				this.Directory = directory;
				this.Message = message;
				this.ChangesetType = changesetType;
				this.Retry = retry;
				this.ConfigurationBundle = configurationBundle;
			}
		}

		internal sealed class ExtensionItem {
			private readonly string CurrentDirectory = $".{Path.DirectorySeparatorChar}";

			public bool IsAlive;
			public string Id;
			public string Source;
			public ItemStatus ItemStatus;
			public string ItemType;
			public string Directory;
			public long Timestamp;
			public string ExtensionType;
			public string ExtensionName;
			public string ExtensionVersion;
			public long Version;
			public ExtensionConfigurationBundle ConfigurationBundle;

			public ExtensionItem(bool alive) {
				this.IsAlive = alive;
			}

			public string DirectoryName {
				get {
					if (this.Directory.StartsWith(this.CurrentDirectory)) {
						var start = this.CurrentDirectory.Length;
						return this.Directory.Substring(start);
					}

					return this.Directory;
				}
			}
		}

		/// <summary>
		/// Empty is one shared instance; the public constructor stores the given collections by
		/// reference.
		/// </summary>
		internal sealed class ExtensionConfigurationBundle {
			public readonly List<ConfigurationAlert> Alerts;
			public readonly NameVersionDictionary<ConfigurationBlock> Blocks;
			public readonly List<ConfigurationFileDefinition> Files;
			public readonly List<ConfigurationVariableDefinition> Variables;
			public readonly HashSet<ConfigurationScope> Scopes;

			private ExtensionConfigurationBundle() {
				this.Alerts = new List<ConfigurationAlert>();
				this.Blocks = new NameVersionDictionary<ConfigurationBlock>();
				this.Files = new List<ConfigurationFileDefinition>();
				this.Variables = new List<ConfigurationVariableDefinition>();
				this.Scopes = new HashSet<ConfigurationScope>();
			}

			public ExtensionConfigurationBundle(List<ConfigurationAlert> alerts, NameVersionDictionary<ConfigurationBlock> blocks, List<ConfigurationFileDefinition> files, List<ConfigurationVariableDefinition> variables, HashSet<ConfigurationScope> scopes) {
				this.Alerts = alerts;
				this.Blocks = blocks;
				this.Files = files;
				this.Variables = variables;
				this.Scopes = scopes;
			}

			public static readonly ExtensionConfigurationBundle Empty = new ExtensionConfigurationBundle();
		}

		/// <summary>
		/// Input for AddOrUpdateExtension. Directory is the bare name, without the "./" prefix the
		/// stored item gets.
		/// </summary>
		internal readonly struct RegisterExtensionItem {
			public readonly string Id;

			public readonly string Source;

			public readonly ItemStatus ItemStatus;

			public readonly string ItemType;

			public readonly string Directory;

			public readonly long Timestamp;

			public readonly string ExtensionType;

			public readonly string ExtensionName;

			public readonly string ExtensionVersion;

			public readonly ExtensionConfigurationBundle ConfigurationBundle;

			public RegisterExtensionItem(string id, string source, ItemStatus itemStatus, string itemType, string directory, long timestamp, string extensionType, string extensionName, string extensionVersion, ExtensionConfigurationBundle configurationBundle) {
				this.Id = id;
				this.Source = source;
				this.ItemStatus = itemStatus;
				this.ItemType = itemType;
				this.Directory = directory;
				this.Timestamp = timestamp;
				this.ExtensionType = extensionType;
				this.ExtensionName = extensionName;
				this.ExtensionVersion = extensionVersion;
				this.ConfigurationBundle = configurationBundle;
			}
		}
	}
}
