/*
 * Builds the inventory of an application or extension package and also hashes inventory XML. Each
 * inventory run has a fixed order of steps. First it assembles the package's virtual file system.
 * SearchBlocks then walks it and attaches block scopes to each directory. SearchTemplateFiles uses
 * those per-directory scope contexts to pick the template include rules that apply.
 * BuildTemplateInventory scans each chosen template for variables and hangs it under its block or
 * the root inventory. Last, a SHA-1 hash key is assigned to every variable from the configuration
 * and block name and version plus the variable's attributes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using LanneTra.Configuration.Log;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
	internal static class InventoryUtil
	{
		/// <summary>
		/// Pairs a directory waiting to be scanned with the scope context it inherits, so the
		/// depth-first walk in SearchBlocks can carry the context down without recursion.
		/// </summary>
		private sealed class ScanItem
		{
			public ScanItem(VirtualDirectory virtualDirectory, StructureScopeContext structureScopeContext)
			{
				VirtualDirectory = virtualDirectory;
				StructureScopeContext = structureScopeContext;
			}

			public VirtualDirectory VirtualDirectory { get; }
			public StructureScopeContext StructureScopeContext { get; }
		}

		/// <summary>
		/// One template file match. OriginInventory is null when the match came from the root
		/// configuration's include rules, and the duplicate report then labels it "application".
		/// </summary>
		private class FoundTemplateInfo
		{
			public BlockInventory OriginInventory;
			public IncludeSetting IncludeSetting;
			public VirtualFile TemplateFile;
		}

		/// <summary>
		/// Returns null if any step throws. If the package file system cannot be assembled, it
		/// returns a bare inventory with no block or template data instead. An empty path list goes
		/// to PackageFs.TryCreate, while the application variant passes its store path there.
		/// </summary>
		public static ExtensionPathInventory InventoryExtension(ExtensionDeclaration extensionDeclaration, AlertAggregator alertAggregator, long inventoryTimestamp, ISharedConfigLogContext parentLogContext)
		{
			var log = parentLogContext.Derive($"Инвентаризация [{extensionDeclaration.ExtensionDeclarationSettings.Name}]");
			log.Info($"Путь: [{extensionDeclaration.FilePath}]");
			try
			{
				if (!PackageFs.TryCreate(extensionDeclaration.FilePath, extensionDeclaration.PackageSourceParts, log, alertAggregator, Array.Empty<string>(), out var packageFs))
				{
					log.Error("Не удалось собрать виртуальную директорию пакета.");
					return new ExtensionPathInventory(packageFs, extensionDeclaration, inventoryTimestamp);
				}
				var pathInventory = new ExtensionPathInventory(packageFs, extensionDeclaration, inventoryTimestamp);
				var ssCounter = new IdCounter();
				var extensionInventory = new ExtensionInventory(extensionDeclaration.ExtensionDeclarationSettings);
				pathInventory.SetExtensionInventory(extensionInventory);
				// The root scope takes the first id from ssCounter; every block scope found later
				// draws from the same counter.
				var extensionStructureScope = new ExtensionStructureScope(ssCounter.GetNextId(), extensionInventory);
				extensionInventory.AssociatedScopeId = extensionStructureScope.Id;
				pathInventory.AddStructureScope(extensionStructureScope);

				// Must run before the template search, which reads the scope context that this
				// step stores on each visited directory.
				SearchBlocks(extensionDeclaration, pathInventory, ssCounter, extensionStructureScope, alertAggregator, log);

				// Поиск файлов-шаблонов.
				var foundTemplateInfoEnumerable = SearchTemplateFiles(pathInventory, log);
				// SearchTemplateFiles has already merged entries with the same origin and file, so
				// a group with more than one entry means different origins matched one file. For
				// example, a block and the root could both match it.
				var foundTemplateInfoGroups = foundTemplateInfoEnumerable.GroupBy(t => t.TemplateFile).ToArray();
				foreach (var foundItemGroup in foundTemplateInfoGroups)
				{
					if (foundItemGroup.Count() > 1)
					{
						var error = $"Шаблон найден различными блоками: [{foundItemGroup.Key.SourceAbsolutePath}] => [{string.Join(";", foundItemGroup.Select(x => x.OriginInventory?.VirtualFile?.RootRelativePath ?? "application"))}]";
						alertAggregator.Error(error);
						log.Error(error);
					}
				}

				// Only the first entry of each group survives, in discovery order, so each
				// template file is scanned and attached exactly once.
				foundTemplateInfoEnumerable = foundTemplateInfoGroups.Select(g => g.First()).ToList();
				// Построение иерархии инвентаризации.
				var inventoryIdCounter = new IdCounter();
				foreach (var templateFileInfo in foundTemplateInfoEnumerable)
				{
					BuildTemplateInventory(templateFileInfo, inventoryIdCounter, pathInventory, alertAggregator, log);
				}
				// Root-level variables are keyed with null block name and version; each block's
				// variables are then keyed with that block's name and version.
				var applicationInventoryVariables = pathInventory.ExtensionInventory.GetAllVariables();
				CalculateHashKeysForVariables(pathInventory.ExtensionDeclaration.ExtensionDeclarationSettings.Name, pathInventory.ExtensionDeclaration.ExtensionDeclarationSettings.Version, null, null, applicationInventoryVariables, log);
				foreach (var blockInventory in pathInventory.BlockInventories)
				{
					var blockInventoryVariables = blockInventory.GetAllVariables();
					CalculateHashKeysForVariables(pathInventory.ExtensionDeclaration.ExtensionDeclarationSettings.Name, pathInventory.ExtensionDeclaration.ExtensionDeclarationSettings.Version, blockInventory.Settings.Name, blockInventory.Settings.Version, blockInventoryVariables, log);
				}
				return pathInventory;
			}
			catch (Exception error)
			{
				log.Error(error.ToString());
				return null;
			}
		}

		/// <summary>
		/// Follows the same steps as InventoryExtension, but the application id identifies the
		/// package and the store path goes into the path list for PackageFs.TryCreate.
		/// </summary>
		public static ApplicationPathInventory InventoryApp(string applicationId, ApplicationDeclaration applicationDeclaration, AlertAggregator alertAggregator, ISharedConfigLogContext parentLogContext)
		{
			var log = parentLogContext.Derive($"Инвентаризация [{applicationDeclaration.ApplicationSettings.Name}]");
			log.Info($"Путь: [{applicationDeclaration.FilePath}]");
			try
			{
				log.Info($"База->Назначение: [{applicationDeclaration.BasePath}]->[{applicationDeclaration.StorePath}]");
				// On failure the inventory returned has a null file system and no vars file path.
				if (!PackageFs.TryCreate(applicationId, applicationDeclaration.PackageSourceParts, log, alertAggregator, new[] { applicationDeclaration.StorePath }, out var packageFs))
				{
					log.Error("Не удалось собрать виртуальную директорию пакета.");
					return new ApplicationPathInventory(null, applicationId, applicationDeclaration, null);
				}
				// Only files directly in the package root are checked for this name, using the
				// path comparer. If it is absent, or the root directory is null, the path stays
				// null.
				var varsFile = packageFs.RootDirectory?.ChildrenFiles
					?.FirstOrDefault(x => PathStringComparer.DefaultComparer.Equals(x.Name, "c-build.vars.xml"));
				var varsFileAbsolutePath = varsFile?.SourceAbsolutePath;
				var pathInventory = new ApplicationPathInventory(packageFs, applicationId, applicationDeclaration, varsFileAbsolutePath);
				var ssCounter = new IdCounter();
				var applicationInventory = new ApplicationInventory(applicationDeclaration.ApplicationSettings);
				pathInventory.SetApplicationInventory(applicationInventory);
				var applicationStructureScope = new ApplicationStructureScope(ssCounter.GetNextId(), applicationInventory);
				applicationInventory.AssociatedScopeId = applicationStructureScope.Id;
				pathInventory.AddStructureScope(applicationStructureScope);

				SearchBlocks(applicationDeclaration, pathInventory, ssCounter, applicationStructureScope, alertAggregator, log);

				// Поиск файлов-шаблонов.
				var foundTemplateInfoEnumerable = SearchTemplateFiles(pathInventory, log);
				var foundTemplateInfoGroups = foundTemplateInfoEnumerable.GroupBy(t => t.TemplateFile).ToArray();
				foreach (var foundItemsGroup in foundTemplateInfoGroups)
				{
					if (foundItemsGroup.Count() > 1)
					{
						var error = $"Шаблон найден различными блоками: [{foundItemsGroup.Key.SourceAbsolutePath}] => [{string.Join(";", foundItemsGroup.Select(x => x.OriginInventory?.VirtualFile?.RootRelativePath ?? "application"))}]";
						alertAggregator.Error(error);
						log.Error(error);
					}
				}

				foundTemplateInfoEnumerable = foundTemplateInfoGroups.Select(g => g.First()).ToList();
				// Построение иерархии инвентаризации.
				var inventoryIdCounter = new IdCounter();
				foreach (var templateFileInfo in foundTemplateInfoEnumerable)
				{
					BuildTemplateInventory(templateFileInfo, inventoryIdCounter, pathInventory, alertAggregator, log);
				}
				
				var applicationInventoryVariables = pathInventory.ApplicationInventory.GetAllVariables();
				CalculateHashKeysForVariables(pathInventory.ApplicationDeclaration.ApplicationSettings.Name, pathInventory.ApplicationDeclaration.ApplicationSettings.Version, null, null, applicationInventoryVariables, log);
				foreach (var blockInventory in pathInventory.BlockInventories)
				{
					var blockInventoryVariables = blockInventory.GetAllVariables();
					CalculateHashKeysForVariables(pathInventory.ApplicationDeclaration.ApplicationSettings.Name, pathInventory.ApplicationDeclaration.ApplicationSettings.Version, blockInventory.Settings.Name, blockInventory.Settings.Version, blockInventoryVariables, log);
				}

				return pathInventory;
			}
			catch (Exception error)
			{
				log.Error(error.ToString());
				return null;
			}
		}

		/// <summary>
		/// Returns true only when the store directory exists or was created, the documents were
		/// prepared, and they were written. Any false result or exception ends with false.
		/// </summary>
		public static bool SaveInventory(ApplicationDeclaration applicationDeclaration, ApplicationPathInventory applicationPathInventory, AlertAggregator alertAggregator, ISharedConfigLogContext parentLogContext, SemanticVersion algorithmsVersion)
		{
			var log = parentLogContext.Derive($"Сохранение инвентаризации [{applicationDeclaration.ApplicationSettings.Name}].");
			// запись результата в файл
			try
			{
				if (!Directory.Exists(applicationDeclaration.StorePath))
					Directory.CreateDirectory(applicationDeclaration.StorePath);

				// запись результата в файл
				var writeResult = PathInventoryWriter.WriteApplicationInventory(applicationPathInventory, alertAggregator, log, algorithmsVersion.ToString());
				// Prepare must succeed before Write is attempted; a failed preparation leaves the
				// store directory untouched by the writer.
				if (!writeResult.Prepare())
				{
					log.Error("Не удалось подготовить xml-документы. Завершено.");
					return false;
				}

				if (!writeResult.Write(applicationDeclaration.StorePath))
				{
					log.Error("Не удалось выполнить запись конфигурации. Завершено.");
					return false;
				}
			}
			catch (Exception ex)
			{
				log.Error($"Исключение при сохранении результата инвентаризации [{ex}]");
				log.Info("Завершено.");
				return false;
			}

			log.Info($"Создан инвентаризационный пакет [{applicationDeclaration.StorePath}].");
			log.Verbose("Сохранение инвентаризации завершено.");
			return true;
		}

		/// <summary>
		/// Обходит иерархию директорий и файлов виртуальной файловой системы для поиска файлов настроек блоков.
		/// </summary>
		/// <param name="rootDeclaration">Объявление конфигурации, которые определяет, какие директории/файлы должны быть включены.</param>
		/// <param name="pathInventory">Инвентаризация всех директорий и файлов пакета для данной конфигурации.</param>
		/// <param name="ssCounter">Счетчик идентификаторов <see cref="StructureScope"/> в рамках данной конфигурации.</param>
		/// <param name="rootStructureScope">Корневой <see cref="StructureScope"/> данной конфигурации.</param>
		/// <param name="log">Журнал событий.</param>
		private static void SearchBlocks(IRootDeclaration rootDeclaration
			, IPathInventory pathInventory
			, IdCounter ssCounter
			, IRootStructureScope rootStructureScope
			, AlertAggregator alertAggregator
			, ISharedConfigLogContext log)
		{
			log.Verbose("Поиск блоков.");
			try
			{
				// Depth-first walk using an explicit stack. Children are pushed in order and
				// popped in reverse, so the last child directory is visited first, and scope ids
				// are handed out in that visiting order.
				var scanStack = new Stack<ScanItem>();
				var currentPosition = new ScanItem(pathInventory.PackageFs.RootDirectory
					, new StructureScopeContext(rootStructureScope));
				scanStack.Push(currentPosition);
				do
				{
					currentPosition = scanStack.Pop();
					log.Verbose($"Узел [{currentPosition.VirtualDirectory.RootRelativePath}]");

					// Block include rules are resolved relative to the package root, and only
					// those whose search path covers this directory are tried on its files.
					var matchedBlockIncludes = rootDeclaration.BlockIncludes
						.Where(bi => CanUseIncludeSetting(bi, $".{Path.DirectorySeparatorChar}", currentPosition.VirtualDirectory))
						.ToArray();
					var firstBlockAdded = true;
					foreach (var child in currentPosition.VirtualDirectory.ChildrenFiles)
					{
						IncludeSetting matchedIncludeSetting = null;
						// The first include in BlockIncludes order whose regex matches the file
						// name wins; files matching none are not block settings.
						foreach (var include in matchedBlockIncludes)
						{
							var imatch = include.FileNameRegex.Match(child.Name);
							if (imatch.Success)
							{
								matchedIncludeSetting = include;
								break;
							}
						}
						if (matchedIncludeSetting == null)
							continue;

						log.Info($"Файл [{child.RootRelativePath}] является файлом настроек блока.");
						// Пробуем прочитать настройки.
						SettingsReaderUtility2 settingsReader;
						// A file that fails to load or read is only logged here and gets no scope.
						// The settings reader is given the alert aggregator, and whatever it
						// reports goes through that aggregator.
						if(!SettingsReaderUtility2.TryLoadXDocument(child.SourceAbsolutePath, out var blockXDocument)
							|| !(settingsReader = new SettingsReaderUtility2(child.SourceAbsolutePath, blockXDocument.Root, SettingKind.Block
							, alertAggregator, log)).TryRead(true))
						{
							// Не удалось прочитать настройку блока.
							var error = $"Не удалось прочитать настройку блока [{child.SourceAbsolutePath}].";
							log.Error(error);
						}
						else
						{
							// Формируем инвентаризацию блока.
							BlockSettings blockSettings = (BlockSettings)settingsReader.Setting;
							var blockInventory = new BlockInventory(child, blockSettings);

							BlockStructureScope blockStructureScope;
							// The first block in a directory goes through SetBlockScope on the
							// inherited context, and later blocks in the same directory go through
							// AddBlockScope. Sibling blocks therefore share one context.
							if (firstBlockAdded)
							{
								blockStructureScope = currentPosition.StructureScopeContext
									.SetBlockScope(ssCounter.GetNextId(), blockInventory);
								firstBlockAdded = false;
							}
							else
							{
								blockStructureScope = currentPosition.StructureScopeContext
									.AddBlockScope(ssCounter.GetNextId(), blockInventory);
							}

							blockInventory.AssociatedScopeId = blockStructureScope.Id;
							currentPosition.VirtualDirectory.SpecialData.BlockInventories.Add(blockInventory);
							pathInventory.AddStructureScope(blockStructureScope);
							pathInventory.AddBlockInventory(blockInventory);
						}
					}
					// Stored after this directory's blocks were registered, so the template search
					// sees them. Directories the walk never reached, for example after an
					// exception, keep no context.
					currentPosition.VirtualDirectory.SpecialData.StructureScopeContext = currentPosition.StructureScopeContext;

					var children = currentPosition.VirtualDirectory.ChildrenDirectories;
					foreach (var child in children)
					{
						// Each child directory receives Copy() of the context rather than the same
						// object, so blocks added deeper down are kept out of this directory's
						// context.
						scanStack.Push(new ScanItem(child, currentPosition.StructureScopeContext.Copy()));

					}
				} while (scanStack.Count > 0);
			}
			catch(Exception ex)
			{
				// An exception stops the whole walk; blocks registered so far remain in the
				// inventory.
				log.Error(ex.ToString());
			}
			finally
			{
				log.Verbose("Поиск блоков завершен.");
			}
		}

		/// <summary>
		/// The include's search path is joined to the owner's root-relative path and given a
		/// trailing separator. For example, owner "./" and search path "templates" give
		/// "./templates/" on a '/' system. TopDirectoryOnly needs an exact path match, while any
		/// other option accepts that directory and everything beneath it.
		/// </summary>
		private static bool CanUseIncludeSetting(IncludeSetting include, string includeOwnerRootRelativePath, VirtualDirectory currentDirectory)
		{
			var includeFullPath = PathUtility.EnsureDirectorySeparatorCharAtTheEnd(Path.Combine(includeOwnerRootRelativePath, include.SearchPath));
			if (include.SearchOption == SearchOption.TopDirectoryOnly)
				return PathUtility.RelativePathEquals(currentDirectory.RootRelativePath, includeFullPath);
			return PathUtility.SecondStartsWithFirst(includeFullPath, currentDirectory.RootRelativePath);
		}

		/// <summary>
		/// Строит иерархию инвентаризации шаблона.
		/// </summary>
		/// <param name="templateInfo">Информация о найденном шаблоне.</param>
		/// <param name="templateIdCounter">Счетчик идентификаторов для файлов-шаблонов.</param>
		/// <param name="pathInventory">Инвентаризация всех директорий и файлов пакета для данной конфигурации.</param>
		/// <param name="alertAggregator">Агрегатор сообщений.</param>
		/// <param name="parentLog">Журнал событий.</param>
		private static void BuildTemplateInventory(FoundTemplateInfo templateInfo
			, IdCounter templateIdCounter
			, IPathInventory pathInventory
			, AlertAggregator alertAggregator
			, ISharedConfigLogContext parentLog)
		{
			// Errors are logged and reported, and the template is then left out of the inventory.
			// Nothing is rethrown to the caller.
			var log = parentLog.Derive($"Сборка шаблона [{templateInfo.TemplateFile.RootRelativePath}]");
			try
			{
				log.Verbose("Старт.");
				var includeSetting = templateInfo.IncludeSetting;
				var originInventory = templateInfo.OriginInventory;
				var templateFile = templateInfo.TemplateFile;
				// Получить макрос поиска переменных.
				if (!VariableScannersUtility.TryGetVariablesScanner(includeSetting.ParserName, out var variablesScanner))
				{
					alertAggregator.Error($"Неизвестный макрос поиска переменных [{includeSetting}].", originInventory?.VirtualFile?.SourceAbsolutePath);
					log.Error($"Неизвестный макрос поиска переменных [{includeSetting}].");
					return;
				}
				var foundVariableList = new List<FoundVariable>();
				var foundVariableErrorList = new List<FoundVariableError>();
				byte[] fileHash;
				using (var templateFileStream = File.OpenRead(templateFile.SourceAbsolutePath))
				{
					try
					{
						variablesScanner.Scan(templateFileStream, foundVariableList, foundVariableErrorList);
						// The scanner has consumed the stream, so it is rewound before the SHA-256
						// of the whole file is taken from the same handle.
						templateFileStream.Seek(0, SeekOrigin.Begin);
						fileHash = HashUtility.GetSha256(templateFileStream);
					}
					catch (Exception error)
					{
						alertAggregator.Error($"Исключение при сканировании шаблона [{templateFile.SourceAbsolutePath}] инвентаризации [{originInventory?.VirtualFile?.SourceAbsolutePath}].");
						log.Error($"Исключение при сканировании шаблона: [{error}].");
						return;
					}
				}
				// Template ids come from one counter shared by all templates of this
				// configuration, in the order the caller passes them.
				var templateInventory = new TemplateInventory(templateIdCounter.GetNextId(), templateFile, templateInfo.OriginInventory, includeSetting.ParserName);
				templateInventory.AddVariableRange(foundVariableList);
				templateInventory.AddErrorsRange(foundVariableErrorList);
				templateInventory.SetHash(fileHash);
				log.Verbose($"AddTemplateInventory: [{templateInventory.VirtualFile.Name}], [{templateInventory.VirtualFile.RootRelativePath}]");
				pathInventory.AddTemplateInventory(templateInventory);
				// A template found through a block belongs to that block's scope. One found
				// through root rules belongs to the root inventory's scope.
				if (originInventory != null)
				{
					templateInventory.InventoryScopeId = originInventory.AssociatedScopeId;
					originInventory.AddTemplate(templateInventory);
				}
				else
				{
					templateInventory.InventoryScopeId = pathInventory.RootInventory.AssociatedScopeId;
					pathInventory.RootInventory.AddTemplate(templateInventory);
				}

				// Back-reference from the file to its inventory entry.
				templateFile.Inventory = templateInventory;
				// Scan errors do not block registration; the template is already attached above,
				// and each error is sent to the aggregator with its line and start position.
				if (foundVariableErrorList.Count == 0)
				{
					log.Verbose($"Шаблон добавлен [{templateFile.RootRelativePath}].");
				}
				else
				{
					foreach (var error in templateInventory.Errors)
					{
						alertAggregator.Error(error.Message, templateFile.SourceAbsolutePath, new FilePositionInfo(error.LinePosition, error.StartPosition));
					}
					log.Warn($"Файл разобран с ошибками [{templateFile.SourceAbsolutePath}].");
				}

				if (!foundVariableList.Any())
				{
					log.Verbose($"В шаблоне не найдено переменных [{templateFile.SourceAbsolutePath}].");
				}

				return;
			}
			catch (Exception error)
			{
				log.Error(error.ToString());
			}
			finally
			{
				log.Verbose("Завершено.");
			}
		}

		/// <summary>
		/// Uses a second depth-first walk over the directories that SearchBlocks gave a scope
		/// context. A directory without one is skipped together with its whole subtree, because the
		/// children are pushed only after that check.
		/// </summary>
		private static List<FoundTemplateInfo> SearchTemplateFiles(IPathInventory applicationPathInventory, ISharedConfigLogContext log)
		{
			log.Info("Поиск шаблонов.");
			var result = new List<FoundTemplateInfo>();
			try
			{
				var directoryStack = new Stack<VirtualDirectory>();
				directoryStack.Push(applicationPathInventory.PackageFs.RootDirectory);
				do
				{
					var voidDirInventory = directoryStack.Pop();
					var voidStructureScopeContext = voidDirInventory.SpecialData.StructureScopeContext;
					if (voidStructureScopeContext == null)
						continue;
					// With no block scope in effect, the root inventory's template includes apply,
					// resolved from the package root.
					if (!voidStructureScopeContext.BlocksScopes.Any())
					{
						// Поиск файлов-шаблонов в корневой области.
						var rootIncludes = voidStructureScopeContext.RootScope.RootInventory.GetSettings().TemplateIncludeSettings;
						foreach (var templateInclude in rootIncludes)
						{
							var foundFiles = SearchTemplates(templateInclude, $".{Path.DirectorySeparatorChar}", voidDirInventory);
							var foundTemplateInfos = foundFiles.Select(f => new FoundTemplateInfo()
							{
								OriginInventory = null,
								IncludeSetting = templateInclude,
								TemplateFile = f
							});
							result.AddRange(foundTemplateInfos);
						}
					}
					else
					{
						// Поиск файлов-шаблонов в области блоков.
						var blocksSinceScopes = voidStructureScopeContext.BlocksScopes;
						foreach (var blockScope in blocksSinceScopes)
						{
							var voidBlockIncludes = blockScope.BlockInventory.Settings.TemplateIncludeSettings;
							var includeOwnerRootRelativePath = blockScope.BlockInventory.VirtualFile.FileDirectory.RootRelativePath;
							foreach (var templateInclude in voidBlockIncludes)
							{
								VirtualFile[] foundFiles = SearchTemplates(templateInclude, includeOwnerRootRelativePath, voidDirInventory);
								var foundTemplateInfos = foundFiles.Select(f => new FoundTemplateInfo()
								{
									OriginInventory = blockScope.BlockInventory,
									IncludeSetting = templateInclude,
									TemplateFile = f
								});
								result.AddRange(foundTemplateInfos);
							}
						}
					}

					foreach (var subDirInventory in voidDirInventory.ChildrenDirectories)
						directoryStack.Push(subDirInventory);
				} while (directoryStack.Count > 0);
			}
			catch (Exception error)
			{
				// On an exception the matches collected so far are still merged and returned.
				log.Error(error.ToString());
			}
			finally
			{
				log.Info("Поиск шаблонов завершен.");
			}

			// Merges repeats of the same file found by the same origin, which happen when an
			// include reaches a directory from several scopes or rules. Matches from different
			// origins stay apart for the caller's duplicate check.
			result = result
				.GroupBy(t => new { t.OriginInventory, t.TemplateFile })
				.Select(g => g.First())
				.ToList();

			return result;
		}

		/// <summary>
		/// Only the files directly in the given directory are tested. Recursion comes from the
		/// caller visiting each subdirectory in turn.
		/// </summary>
		private static VirtualFile[] SearchTemplates(IncludeSetting includeSetting, string includeOwnerRootRelativePath, VirtualDirectory virtualDirectory)
		{
			if (!CanUseIncludeSetting(includeSetting, includeOwnerRootRelativePath, virtualDirectory))
			{
				return Array.Empty<VirtualFile>();
			}

			return virtualDirectory.ChildrenFiles.Where(f => includeSetting.FileNameRegex.IsMatch(f.Name)).ToArray();
		}

		private static void CalculateHashKeysForVariables(string applicationName, string applicationVersion, string blockName, string blockVersion, VariableSettings[] variableSettings, ISharedConfigLogContext parentLogContext)
		{
			// With application "App" 1.0 and no block, the signature is
			// "a.n:App:a.v:1.0b.n:<null>:b.v:<null>". If only one of block name and version is
			// null, both are written as <null>.
			string rootSignature = $"a.n:{applicationName}:a.v:{applicationVersion}";
			if (blockName != null && blockVersion != null)
				rootSignature += $"b.n:{blockName}:b.v:{blockVersion}";
			else
				rootSignature += $"b.n:<null>:b.v:<null>";
			byte[] hashData = System.Text.Encoding.UTF8.GetBytes(rootSignature);

			string noTagAttributeHashKey = null;
			for (int i = 0; i < variableSettings.Length; i++)
			{
				var variableSetting = variableSettings[i];

				// Attribute entries are appended after the signature bytes as "v.e:" plus each
				// attribute's id, so the key depends on the attributes and their order.
				if (variableSetting.Attributes.Any())
				{
					using (var ms = new MemoryStream())
					{
						ms.Write(hashData, 0, hashData.Length);

						// The writer leaves the memory stream open and is disposed before hashing,
						// so its buffered text is flushed into the stream first.
						using (var writer = new StreamWriter(ms, Encoding.UTF8, 8192, true))
						{
							foreach (var attribute in variableSetting.Attributes)
								writer.Write($"v.e:" + attribute.GetNameAndValueId());
						}

						// GetBuffer can be longer than the written data, so only the first Length
						// bytes are hashed.
						var hashKey = CalculateHashKey(ms.GetBuffer(), (int)ms.Length);
						// An existing key is kept. A warning is logged when one is already set,
						// and an error is added when it differs from the new one.
						if (variableSetting.AssignedHashKey != null)
						{
							parentLogContext.Warn($"Variable [{variableSetting.VariableName}] already has hk [{variableSetting.AssignedHashKey}] for [{rootSignature}].");
							if (!variableSetting.AssignedHashKey.Equals(hashKey, StringComparison.Ordinal))
							{ parentLogContext.Error($"Variable [{variableSetting.VariableName}] already has hk [{variableSetting.AssignedHashKey}] that doesn't match the newly calculated hk [{hashKey}] for [{rootSignature}]."); }
						}
						else
						{
							variableSetting.AssignedHashKey = hashKey;
						}
					}
				}
				else
				{
					// Every variable without attributes shares one key computed lazily from the
					// signature alone. Unlike the branch above, any earlier key is overwritten
					// without a check.
					variableSetting.AssignedHashKey = noTagAttributeHashKey ?? (noTagAttributeHashKey = CalculateHashKey(hashData, hashData.Length));
				}
			}
		}

		/// <summary>
		/// Returns the SHA-1 of the first count bytes as 40 uppercase hex digits with the dashes
		/// from BitConverter removed.
		/// </summary>
		private static string CalculateHashKey(byte[] data, int count)
		{
			var sha1 = SHA1.Create();
			var sigBytes = sha1.ComputeHash(data, 0, count);
			return BitConverter.ToString(sigBytes).Replace("-", "");
		}

		/// <summary>
		/// Вычисляет хеш инвентаризационной сборки по xml-документу.
		/// </summary>
		/// <param name="inventoryFilePath">Путь к инвентаризационному файлу.</param>
		/// <returns>Строковое представление хеша.</returns>
		public static string CalculateHash(string inventoryFilePath)
		{
			var xmlDocument = new XmlDocument();
			using (var stream = File.OpenRead(inventoryFilePath))
			{
				xmlDocument.Load(stream);
				return CalculateInventoryDocumentHashInternal(xmlDocument);
			}
		}

		/// <summary>
		/// Вычисляет хеш инвентаризационной сборки по xml-документу.
		/// </summary>
		/// <param name="inventoryDocument">XmlDocument, содержащий инвентаризационные данные.</param>
		/// <returns>Строковое представление хеша.</returns>
		public static string CalculateHash(XmlDocument inventoryDocument)
		{
			return CalculateInventoryDocumentHashInternal(inventoryDocument);
		}

		/// <summary>
		/// Feeds a SHA-1 through a pre-order depth-first walk. Each element adds its name and then
		/// each attribute's name and value, including namespace declarations that appear as
		/// attributes. Text and CDATA nodes add their values; other node kinds, such as comments,
		/// add nothing. All pieces are UTF-8 bytes joined with no separators.
		/// </summary>
		private static string CalculateInventoryDocumentHashInternal(XmlDocument xmlDocument)
		{
			using (var sha1 = SHA1.Create())
			{
				var stack = new Stack<XmlNode>();
				stack.Push(xmlDocument.DocumentElement);

				while (stack.Count > 0)
				{
					XmlNode cNode = stack.Pop();
					byte[] data;
					if (cNode is XmlElement)
					{
						data = Encoding.UTF8.GetBytes(cNode.Name);
						sha1.TransformBlock(data, 0, data.Length, data, 0);
						Debug.WriteLine(cNode.Name);
						var attributes = ((XmlElement)cNode).Attributes;
						foreach (XmlAttribute attr in attributes)
						{
							var namespaceUri = attr.NamespaceURI;
							data = Encoding.UTF8.GetBytes(attr.Name);
							sha1.TransformBlock(data, 0, data.Length, data, 0);
							data = Encoding.UTF8.GetBytes(attr.Value);
							sha1.TransformBlock(data, 0, data.Length, data, 0);
						}
					}

					if (cNode.HasChildNodes)
					{
						var childNode = cNode.LastChild;
						stack.Push(childNode);
						while ((childNode = childNode.PreviousSibling) != null)
						{
							stack.Push(childNode);
						}
					}
					else
					{
						// Выполняем вычисление хеша только для элемента без детей.
						if (cNode is XmlText)
						{
							if (cNode.Value != null)
							{
								// ReSharper disable PossibleNullReferenceException
								// Проверяем на null.
								data = Encoding.UTF8.GetBytes(cNode.Value);
								sha1.TransformBlock(data, 0, data.Length, data, 0);
								Debug.WriteLine(cNode.Value);
								// ReSharper restore PossibleNullReferenceException
							}
						}
						else if (cNode is XmlCDataSection)
						{
							// ReSharper disable once PossibleNullReferenceException
							var text = (cNode as XmlCDataSection).Value;
							data = Encoding.UTF8.GetBytes(text);
							sha1.TransformBlock(data, 0, data.Length, data, 0);
							Debug.WriteLine(text);
						}
					}
				}
				// Finishes the running hash with no further input. The result is 40 lowercase hex
				// digits, unlike the uppercase keys from CalculateHashKey.
				sha1.TransformFinalBlock(Array.Empty<byte>(), 0, 0);
				var sigBytes = sha1.Hash;
				return BitConverter.ToString(sigBytes).Replace("-", "").ToLower();
			}
		}
	}
}
