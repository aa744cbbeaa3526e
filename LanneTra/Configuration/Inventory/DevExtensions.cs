/*
 * Keeps an in-memory list of developer extensions, one for each subdirectory holding a
 * *.ext.config.xml declaration. Refresh scans the subdirectories, inventories each declaration,
 * then drops entries whose declaration is gone. If an extension's extension.inv.xml is newer than
 * its declaration, the extension is loaded from that file. Otherwise the inventory and variables
 * files are rebuilt. Entries are keyed by declaration path through PathStringComparer, and
 * failures are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
	internal sealed class DevExtensions
	{
		private readonly ISharedConfigLogContext logContext;
		/// <summary>
		/// Refresh reassigns this field, so an Extensions view taken earlier keeps pointing at the
		/// old list.
		/// </summary>
		private List<DevExtensionInfo> extensions;

		public DevExtensions(ISharedConfigLogContext logContext)
		{
			this.logContext = logContext.Derive(nameof(DevExtensions), null);
			this.extensions = new List<DevExtensionInfo>();
		}

		public IReadOnlyCollection<DevExtensionInfo> Extensions => this.extensions.AsReadOnly();

		public void Refresh(string devExtDir)
		{
			try
			{
				var devExtDirInfo = new DirectoryInfo(devExtDir);
				// A missing root directory means there are no extensions, so the list is emptied.
				if (!devExtDirInfo.Exists)
				{
					this.extensions.Clear();
					return;
				}

				var extensionDeclarationsFullPaths = new List<string>();
				foreach (var devExtDirectory in devExtDirInfo.GetDirectories())
				{
					// Only the top level of each subdirectory is searched, and only the first
					// match is used.
					var extensionDeclaration = devExtDirectory.GetFiles("*.ext.config.xml").FirstOrDefault();
					if (extensionDeclaration != null)
						extensionDeclarationsFullPaths.Add(extensionDeclaration.FullName);
				}

				foreach (var extensionDeclarationFullPath in extensionDeclarationsFullPaths)
				{
					this.InventoryExtension(extensionDeclarationFullPath);
				}

				// Entries whose declaration was not found in this scan are dropped. Entries that
				// failed to inventory but whose declaration still exists remain.
				this.extensions = this.extensions
					.Where(e => extensionDeclarationsFullPaths.Contains(e.DeclarationFilePath, PathStringComparer.DefaultComparer))
					.ToList();
			}
			catch (Exception e)
			{
				// Any failure leaves the list as it stood at that point of the scan.
				this.logContext.Error($"Исключение при обновлении информации о расширениях разработчика: {e}");
			}
		}

		private void InventoryExtension(string extensionDeclarationPath)
		{
			try
			{
				var extensionDeclarationInfo = new FileInfo(extensionDeclarationPath);
				if (!extensionDeclarationInfo.Exists)
				{
					this.logContext.Warn("Не найдена декларация расширения по пути [" + extensionDeclarationInfo.FullName + "].");
					this.RemoveExtensionInfo(extensionDeclarationInfo.FullName);
					return;
				}

				var extensionDirectory = extensionDeclarationInfo.Directory;
				if (extensionDirectory == null)
				{
					this.logContext.Warn("Декларация расширения не в директории [" + extensionDeclarationInfo.FullName + "].");
					this.RemoveExtensionInfo(extensionDeclarationInfo.FullName);
					return;
				}

				var invFilePath = Path.Combine(extensionDirectory.FullName, "extension.inv.xml");
				var varsFilePath = Path.Combine(extensionDirectory.FullName, "variables.defs.xml");

				// An inventory written after the last edit of the declaration is reused instead of
				// rebuilt.
				if (File.Exists(invFilePath) && File.GetLastWriteTimeUtc(invFilePath) > extensionDeclarationInfo.LastWriteTimeUtc)
				{
					this.EnsureDeclaration(extensionDeclarationInfo, invFilePath);
					return;
				}

				// The old outputs are removed before they are regenerated; File.Delete does
				// nothing when a file is absent.
				File.Delete(invFilePath);
				File.Delete(varsFilePath);

				var alertAggregator = new AlertAggregator();
				var extensionDeclaration = new ExtensionDeclaration(extensionDeclarationInfo.FullName, alertAggregator);
				// On a read failure the previous entry for this path, if any, stays in the list.
				if (!extensionDeclaration.TryRead(this.logContext))
				{
					this.logContext.Error("Не удалось прочитать декларацию расширения [" + extensionDeclarationInfo.FullName + "].");
					return;
				}

				// The inventory is stamped with the current UTC time, and that stamp becomes the
				// extension's Timestamp.
				var extensionPathInventory = InventoryUtil.InventoryExtension(
					extensionDeclaration,
					alertAggregator,
					DateTime.UtcNow.ToBinary(),
					this.logContext);

				// A write failure is only logged; the extension is still recorded below.
				if (!PathInventoryWriter.WriteExtensionInventory(extensionPathInventory, alertAggregator, this.logContext))
				{
					this.logContext.Error("Не удалось выполнить запись конфигурации расширения [" + extensionDeclarationInfo.FullName + "].");
				}

				var extensionDeclarationSettings = extensionDeclaration.ExtensionDeclarationSettings;
				var extensionInfo = new DevExtensionInfo(
					extensionDeclarationInfo.FullName,
					extensionDeclarationSettings.GetExtensionType(),
					extensionDeclarationSettings.Name,
					extensionDeclarationSettings.GetExtensionVersion(),
					extensionPathInventory.Timestamp);

				// Removing before adding keeps one entry per declaration path.
				this.RemoveExtensionInfo(extensionDeclarationInfo.FullName);
				this.extensions.Add(extensionInfo);
				this.logContext.Info("Инвентаризировано расширение разработчика [" + extensionDeclarationPath + "].");
			}
			catch (Exception e)
			{
				this.logContext.Warn($"Исключение при обработке декларации расширения по пути [{extensionDeclarationPath}]: {e}.");
			}
		}

		private void EnsureDeclaration(FileInfo declarationFileInfo, string invFilePath)
		{
			// An extension already in the list is left untouched, so the files are read only when
			// its entry is missing.
			if (this.extensions.Any(e => PathStringComparer.Equals(e.DeclarationFilePath, declarationFileInfo.FullName)))
				return;

			var alertAggregator = new AlertAggregator();
			var extensionDeclaration = new ExtensionDeclaration(declarationFileInfo.FullName, alertAggregator);
			if (!extensionDeclaration.TryRead(this.logContext))
			{
				this.logContext.Error("Не удалось прочитать декларацию расширения [" + declarationFileInfo.FullName + "].");
				this.RemoveExtensionInfo(declarationFileInfo.FullName);
				return;
			}

			// A failure to read either file removes the entry, so nothing is listed without both.
			if (!ReadPathInventory.TryRead(invFilePath, this.logContext, out var extensionInventory))
			{
				this.logContext.Error("Не удалось прочитать инвентаризацию расширения [" + declarationFileInfo.FullName + "].");
				this.RemoveExtensionInfo(declarationFileInfo.FullName);
				return;
			}

			var extensionDeclarationSettings = extensionDeclaration.ExtensionDeclarationSettings;
			// The timestamp comes from the stored inventory and is encoded with ToBinary, matching
			// the long used by freshly built entries.
			var extensionInfo = new DevExtensionInfo(
				declarationFileInfo.FullName,
				extensionDeclarationSettings.GetExtensionType(),
				extensionDeclarationSettings.Name,
				extensionDeclarationSettings.GetExtensionVersion(),
				((ExtensionReadPathInventory) (object) extensionInventory).Timestamp.ToBinary());

			this.extensions.Add(extensionInfo);
		}

		private void RemoveExtensionInfo(string declarationFilePath)
		{
			this.extensions.RemoveAll(e => PathStringComparer.Equals(e.DeclarationFilePath, declarationFilePath));
		}
	}
}
