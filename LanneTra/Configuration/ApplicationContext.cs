/*
 * Keeps an application's configuration state as a graph of tracked items that share one
 * TrackItemContext, and recomputes parts of it only where inputs changed. The constructor wires
 * the items. Refresh pushes the ApplicationScope name and version and the ApplicationSettings
 * paths into them, then walks a fixed chain: base and storage directories, the declaration file,
 * the parsed and normalized declaration with its hash, the inventory results, the destination
 * directory with its info file, and the reference, master and local vars files under the mount
 * configuration directory. Each stage reruns only when an Expired check on its inputs says so, and
 * a failure records a message and ends the pass. The public properties read the latest snapshots
 * of these items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using LanneTra.SharedConfig.Configuration;
using LanneTra.SharedConfig.Configuration.Tracking;

namespace LanneTra.Configuration
{
	/// <summary>
	/// The debugger summary reads private fields by name, so renaming any of them means updating
	/// this string, or the debugger shows an evaluation error instead.
	/// </summary>
	[DebuggerDisplay("(ApplicationContext) {this.applicationScope}  ({this.refreshTracker.Version})   Base:{this.appBasePath.fullPathName}   Ref:{this.appRefFileFullName.Data}")]
	internal sealed class ApplicationContext
	{
		readonly ApplicationScope applicationScope;

		/// <summary>
		/// Raw setting values recorded by Refresh; the path and file items below are derived from
		/// them.
		/// </summary>
		readonly DataItem<string> baseDirectorySettings;
		readonly DataItem<string> storageDirectorySettings;
		readonly DataItem<string> appNameSettings;
		readonly DataItem<string> appVersionSettings;
		/// <summary>
		/// Built over mountBasePathSettings, so updating that setting in Refresh feeds this item.
		/// </summary>
		readonly MountConfigItem masterConfigItem;
		readonly DataItem<string> declarationFileSettings;
		readonly DataItem<string> mountBasePathSettings;
		readonly PathItem appBasePath;
		readonly PathItem appStoragePath;
		readonly FilePathItem declarationFilePath;
		readonly FileItem declarationFile;
		/// <summary>
		/// Parsed declaration; it holds null when the file is missing or failed to load, and the
		/// validation stage turns that into loadDeclarationError.
		/// </summary>
		readonly DataItem<XDocument> declarationXml;
		/// <summary>
		/// Hash of the normalized declaration, which includes the injected paths, name and version,
		/// so it changes when any of those change and not only when the file does.
		/// </summary>
		readonly DataItem<string> declarationHash;
		/// <summary>
		/// Error slots written by Refresh; loadDeclarationError is reset to null after a successful
		/// load.
		/// </summary>
		readonly DataItem<string> loadDeclarationError;
		readonly DataItem<string> argumentError;
		readonly PathItem destinationDirectoryPath;
		readonly FilePathItem appInfoFileFullPath;
		readonly FileItem appInfoFile;
		readonly DataItem<string> appVitalFileFullName;
		readonly DataItem<string> appRefFileName;
		readonly DataItem<string> appRefFileFullName;
		/// <summary>
		/// refreshTracker scopes the whole pass, while refFileTracker scopes only
		/// declaration-related changes; its Changed flag decides whether the info file step runs.
		/// </summary>
		readonly ChangeTracker refreshTracker;
		readonly ChangeTracker refFileTracker;

		readonly PathItem localVarsPath;
		readonly DataItem<string> inventoryHash;
		readonly FilePathItem masterVarsFilePath;
		readonly FileItem masterVarsFile;
		readonly FilePathItem localVarsFilePath;
		readonly FileItem localVarsFile;
		readonly ApplicationInventoryContext inventoryContext;


		public ApplicationScope							ApplicationScope => applicationScope;


		public string                                   AppVitalFilePath => appVitalFileFullName.Data;

		/// <summary>
		/// These properties call Shot() for the current snapshot; AppVitalFilePath reads Data
		/// without it.
		/// </summary>
		public IPathState                               StorageDirectoryInfo => destinationDirectoryPath.Shot().Data;

		public IFileState                               MasterVarsFile => masterVarsFile.Shot().Data;
		public IFileState                               LocalVarsFile => localVarsFile.Shot().Data;

		public string                                   AppRefFileFullName => appRefFileFullName.Shot().Data;
		public IPathState                               MasterConfigItem => masterConfigItem.Shot().Data;
		public string                                   AppInfoFileFullPath => appInfoFileFullPath.Shot().Data;
		public string                                   DeclarationFileFullPath => declarationFileSettings.Shot().Data;
		public string                                   DeclarationHash => declarationHash.Shot().Data;
		public ApplicationInventoryContext              InventoryContext => inventoryContext;




		/// <summary>
		/// Only builds the tracked items; their values stay unset until the first Refresh.
		/// </summary>
		public ApplicationContext(ApplicationScope applicationScope, string mountConfigurationFileName, ApplicationSettings.MountConfigurationFileReader mountConfigurationReader)
		{
			this.applicationScope = applicationScope ?? throw new ArgumentNullException("applicationScope");
			var context = new TrackItemContext();
			this.appNameSettings            = new DataItem<string> (context);
			this.appVersionSettings         = new DataItem<string> (context);

			this.baseDirectorySettings      = new DataItem<string>(context);
			this.storageDirectorySettings   = new DataItem<string>(context);
			this.declarationFileSettings    = new DataItem<string>(context);
			// mountBasePathSettings is assigned inside the argument list, so the same item is both
			// stored in the field and handed to MountConfigItem; as a readonly field it can only
			// be assigned here.
			this.masterConfigItem         	= new MountConfigItem(context, this.mountBasePathSettings = new DataItem<string>(context), mountConfigurationFileName, mountConfigurationReader);

			this.appBasePath                = new PathItem(context);
			this.appStoragePath             = new PathItem(context);
			this.declarationFilePath        = new FilePathItem(context);
			this.declarationFile            = new FileItem(context);
			this.loadDeclarationError       = new DataItem<string>(context);
			this.argumentError				= new DataItem<string>(context);
			this.declarationXml             = new DataItem<XDocument>(context);
			this.declarationHash            = new DataItem<string>(context);

			this.destinationDirectoryPath   = new PathItem(context);
			this.appInfoFileFullPath        = new FilePathItem(context);
			this.appInfoFile                = new FileItem(context);
			this.appVitalFileFullName       = new DataItem<string>(context);
			this.appRefFileName             = new DataItem<string>(context);
			this.appRefFileFullName			= new DataItem<string>(context);

			this.refreshTracker             = new ChangeTracker(context);
			this.refFileTracker             = new ChangeTracker(context);


			this.localVarsPath          	= new PathItem(context);
			this.inventoryHash          	= new DataItem<string>(context);

			this.localVarsFile				= new FileItem(context);
			this.localVarsFilePath          = new FilePathItem(context);
			this.masterVarsFile				= new FileItem(context);
			this.masterVarsFilePath         = new FilePathItem(context);
			this.inventoryContext       	= new ApplicationInventoryContext();
		}


		/// <summary>
		/// Runs one update pass. Inputs are recorded first so that the later Expired checks compare
		/// against them, and each stage reads the snapshot left by the stage before it. Errors set
		/// argumentError or loadDeclarationError and return early, so later stages keep their
		/// values from the previous pass.
		/// </summary>
		public  void                   Refresh(ApplicationSettings settings)
		{
			using (var refreshScope = refreshTracker.CreateScope())
			{
				var appName		= this.appNameSettings.Change(refreshScope, applicationScope.Name    );
				var appVersion	= this.appVersionSettings.Change(refreshScope, applicationScope.Version );
				this.mountBasePathSettings.Change(refreshScope , settings.ResolveMountBaseDirectory().FullName );
				this.baseDirectorySettings.Change(refreshScope , settings.BaseDirectory .FullName              );
				this.storageDirectorySettings.Change(refreshScope , settings.StorageDirectory.FullName              );
				this.declarationFileSettings.Change(refreshScope , settings.DeclarationFile .FullName            );
				// Name and version are checked after they are recorded, so the stored values show
				// the bad input while nothing downstream is recalculated.
				if (string.IsNullOrEmpty(appName.Data))
				{
					this.argumentError.Change(refreshScope, "Не задано имя приложения" );
					return;

				}
				if (string.IsNullOrEmpty(appVersion.Data))
				{
					this.argumentError.Change(refreshScope, "Не задана версия приложения" );
					return;

				}
				// Changes made through refreshScope.Composite(declarationScope) register in both
				// trackers; declarationScope.Changed is read further down.
				using (var declarationScope = refFileTracker.CreateScope())
				{
					/// Get Base Application directory current state...
					var appBasePath		                    = this.appBasePath.Change(refreshScope, baseDirectorySettings);
					/// Get Storage Application directory current state...
					var appStoragePath	                    = this.appStoragePath.CreateDirectory(refreshScope.Composite(declarationScope), this.storageDirectorySettings);

					/// Get Reference for Declaration File Path...
					var declarationFilePath 				= this.declarationFilePath.SetPath(refreshScope, appBasePath).SetFile(refreshScope, declarationFileSettings).Shot(refreshScope);
					/// Get Current state Reference for Declaration File ...
					var declarationFile						= this.declarationFile.Change(refreshScope.Composite(declarationScope), declarationFilePath);


					/// Observation Declaration File...
					var declarationDocument 				= this.declarationXml.Shot();
					// Snapshots are taken before any reload and are replaced below only when a
					// stage recalculates them.
					var declarationHashXml 					= this.declarationHash.Shot();

					// The reload depends on the hash being Expired against the declaration file
					// state, so an unchanged file is not parsed again.
					if (declarationHashXml.Expired(declarationFile) == true)
					{
						if (declarationFile.Data.Exists)
						{
							// LoadDeclaration does not throw; it returns null and hands back the
							// exception. The error slot below is cleared on success, so an old
							// message does not linger.
							declarationDocument     	= this.declarationXml.Change(refreshScope.Composite(declarationScope), LoadDeclaration(declarationFile.Data.FullName, out var ex));
							this.loadDeclarationError.Change(refreshScope, ex == null ? null : string.Format("Exception-Type:{0}; Message:{1}", ex.GetType(), ex.Message));
						}
						else
						{
							// A missing file stores null, and the validation stage then reports a
							// load error for it.
							declarationDocument     	= this.declarationXml.Change(refreshScope.Composite(declarationScope), null);
						}
					}

					/// Check Valid Application Declaration File...
					if (this.declarationHash.Expired(declarationDocument, appBasePath, appStoragePath, appName, appVersion) == true)
					{


						var app							    	= declarationDocument.Data;
						// Covers both a missing file and a failed parse, because both leave the
						// document null.
						if (app == null)
						{
							this.loadDeclarationError.Change(refreshScope, "Ошибка загрузки файла декларации приложения: [" + declarationFile.Data.FullName + "]" );
							return;
						}
						if (app .Root == null)
						{
							this.loadDeclarationError.Change(refreshScope, "Ошибка загрузки файла декларации приложения: [" + declarationFile.Data.FullName + "]. Файл не содержит корневого элемента."  );
							return;

						}

						// Normalize and Save Data...
						var configuration						= app.Root;
						// The absolute paths are written into the document itself, so they become
						// part of the hash and of the saved info file. For example, moving the
						// storage directory changes store-path and therefore the hash, even if the
						// declaration file is untouched.
						configuration							.SetAttributeValue("base-path"	, appBasePath.Data.FullName		);
						configuration							.SetAttributeValue("store-path"	, appStoragePath.Data.FullName 	);
						var application							= configuration .Element("application");
						if (application == null)
						{
							this.loadDeclarationError.Change(refreshScope, "Не найдена секция <application>  в файле: [" + declarationFile.Data.FullName + "]");
							return;
						}
						// Name and version from ApplicationScope replace whatever the file
						// declares.
						application								.SetAttributeValue("name", appName.Data );
						application								.SetAttributeValue("version", appVersion.Data);

						// The normalized document is serialized into the HashCalculator, and its
						// MHash string becomes the new declarationHash through both scopes.
						var sign								= new HashCalculator();
						app 									.Save			(sign);
						declarationHashXml 						= declarationHash.Change(refreshScope.Composite(declarationScope), sign.GetMHashString());
					}

					var inventoryHash                           = this.inventoryHash.Shot();
					// Inventory reruns when any input changed or when the inventory context
					// reports itself outdated.
					if ((inventoryHash.Expired(declarationDocument, declarationHashXml, appStoragePath, appName, appBasePath, appVersion) == true) || (inventoryContext.IsOutdated()))
					{
						// Refresh hands back the destination directory and the reference file
						// name; on failure the pass stops before these items are touched.
						if (!
							inventoryContext.Refresh(
								appName.Data, appBasePath.Data.FullName, appStoragePath.Data.FullName, declarationFile.Data.FullName,
								                     declarationDocument.Data, declarationHashXml.Data,
								out var destinationDirName, out var inventoryRefFileName))
						{
							this.loadDeclarationError.Change(refreshScope, "Не удалось провести инвентаризацию");
							return;
						}
						
							// These are stored through the declaration scope, so a new inventory
							// result marks declarationScope as changed and triggers the info file
							// step below.
							inventoryHash                   		= this.inventoryHash.Change(refreshScope.Composite(declarationScope), inventoryContext.InventoryHash);
							this.appRefFileName.Change(refreshScope.Composite(declarationScope), inventoryRefFileName);
							this.destinationDirectoryPath.Change(refreshScope.Composite(declarationScope), destinationDirName);
					}


					var dirState							= this.destinationDirectoryPath.CreateDirectory(refreshScope.Composite(declarationScope));
					var appInfoFileData                     = this.appInfoFile.Shot();
					// Runs when anything declaration-related changed in this pass or when the info
					// file is absent.
					if ((declarationScope.Changed) || (!appInfoFileData.Data.Exists))
					{
						var targetInfoFilePath          = this.appInfoFileFullPath.SetPath(refreshScope, dirState).SetFile(refreshScope, "application.dec.xml").Shot();
						appInfoFileData                 = this.appInfoFile.Change(refreshScope, targetInfoFilePath);
						// The normalized document is written only when application.dec.xml does
						// not exist yet.
						if (!appInfoFileData.Data.Exists)
						{
							declarationDocument.Data.Save(appInfoFileData.Data.FullName);
						}

						this.appVitalFileFullName.Change(refreshScope, Path.Combine(dirState.Data.FullName, "vital.info"));
					}

					/// Check Mount Config File...
					var mountConfigState                    = this.masterConfigItem.Shot();
					// This check comes after the info file step, so a missing mount directory
					// still leaves the destination directory and the info file in place.
					if (!mountConfigState.Data.Exists)
					{
						this.loadDeclarationError.Change(refreshScope,"Директория для размещения ссылок на локальные хранилища отсутствует.");
						return;
					}

					/// Check Reference File...
					var refFileName							= this.appRefFileName.Shot();
					// The reference file is revisited only when the inventory produced a different
					// file name.
					if (this.appRefFileFullName.Expired(refFileName))
					{
						// The reference file sits in the mount configuration directory, and its
						// content is the destination directory path.
						var refFileFullName                 = Path.Combine(mountConfigState.Data.FullName, refFileName.Data);
						this.appRefFileFullName.Change(refreshScope.Composite(declarationScope), refFileFullName);

						var writeContent                    = true;

						if (System.IO.File.Exists(refFileFullName))
						{
							var appDirContent               = System.IO.File.ReadAllText(refFileFullName);
							// An existing file holding the same path, compared ignoring case, is
							// left untouched; any other content is overwritten.
							writeContent                    = String.Compare(appDirContent, dirState.Data.FullName, StringComparison.OrdinalIgnoreCase) != 0;
						}

						if (writeContent)
						{
							System.IO.File.WriteAllText(refFileFullName, dirState.Data.FullName);
						}
					}

					// master.vars.xml sits directly in the mount configuration directory, and
					// local.vars.xml sits in its "local" subdirectory.
					var masterVarsRefFileFullName       	= this.masterVarsFilePath     .SetPath(refreshScope, mountConfigState).SetFile(refreshScope, "master.vars.xml").Shot();
					this.masterVarsFile               		.Change(refreshScope, masterVarsRefFileFullName);

					var localPath							= this.localVarsPath		.CreateDirectory(refreshScope, System.IO.Path.Combine(mountConfigState.Data.FullName, "local"));
					var localVarsRefFileFullName       		= this.localVarsFilePath    	.SetPath(refreshScope, localPath).SetFile(refreshScope, "local.vars.xml").Shot();
					this.localVarsFile               		.Change(refreshScope, localVarsRefFileFullName);

					// Reached only when every stage succeeded; on each such pass the inventory
					// context is flushed and then cleaned.
					inventoryContext.FlushIfNeeded();
					inventoryContext.Clean();
				}
			}
		}
		/// <summary>
		/// Returns the document only if it has a root named configuration. Any failure, including
		/// I/O and XML errors, comes back through ex with a null result.
		/// </summary>
		static XDocument                LoadDeclaration( string declarationFileFullName, out Exception ex)
		{
			try
			{
				var app 					= XDocument.Load(declarationFileFullName);
				var applicationElement 	    = app.Root;
				if (applicationElement == null)
				{
					throw new InvalidOperationException("Не задан корневой элемент файла: [" +
											   declarationFileFullName +
											   "] декларации приложения");
				}
				// XName.ToString includes a namespace in braces, so a namespaced root such as
				// {urn:x}configuration fails this check; the local name match ignores case.
				if (String.Equals(applicationElement.Name.ToString(), "configuration", StringComparison.OrdinalIgnoreCase) == false)
				{
					throw new InvalidOperationException("Корневой элемент файла: [" +
											   declarationFileFullName +
											   "] декларации отличен от <configuration>");
				}
				ex                      = null;
				return  app;
			}
			catch (Exception e)
			{
				ex                      = e;
				return null;
			} 
		}
		/// <summary>
		/// Derives a destination directory and a reference file name by joining path segments, the
		/// application name and hashes with underscores.
		/// </summary>
		static void                     DetermineAppStore(string masterStoragePath, string appNameValue, string appBasePath, string appStoragePath, string hash,  out string destinationDirName, out string refFileName)
		{
			{
				// Copies the name without the characters in Path.GetInvalidPathChars;
				// appNameCharIndex ends as the number of characters kept.
				var appNameChars = new char[appNameValue.Length];
				var appNameCharIndex = 0;
				var hashBuffer = new uint[4];
				var appBasePathHash = MurMurHash3.CalcHash(appBasePath, hashBuffer);
				{
					var invalidPathChars    = Path.GetInvalidPathChars();
					foreach (var c in appNameValue.ToCharArray())
					{
						if (invalidPathChars.Contains(c))
						{
							continue;
						}

						appNameChars[appNameCharIndex++] = c;
					}
				}

				// Length budget of 128: the name takes its share, and a path segment at least as
				// long as what remains stops tokenizing. For example, a 20-character name leaves
				// 108.
				var appNameState            = 128;
				var appNameFromInvalid      = appNameValue;
				// If the name is empty or every character was invalid, the raw name is used and
				// the budget stays 128.
				if (appNameCharIndex > 0)
				{
					appNameFromInvalid = new string(appNameChars, 0, Math.Min(appNameState, appNameCharIndex));
					appNameState -= appNameFromInvalid.Length;
				}

				// Hashes the differing tails of the two paths from their first case-insensitive
				// mismatch, and stays 0 when one path is a prefix of the other. For example,
				// C:\a\x and C:\a\y differ at index 5, so "xy" is hashed.
				var diffOffset              = 0;

				for (int i = 0; i < appBasePath.Length && i < appStoragePath.Length; i++)
				{
					if (Char.ToLower(appBasePath[i]) != Char.ToLower(appStoragePath[i]))
					{
						diffOffset = MurMurHash3.CalcHash(appBasePath.Substring(i) + appStoragePath.Substring(i), hashBuffer);
						break;
					}
				}

				var path = new StringBuilder();
				var storeBasePathTokens = new List<string>();
				// Splits on '/', '\\' and ':'. Empty segments are skipped, and a segment is added
				// only when a separator follows it, so C:\Apps\Foo yields C and Apps. A segment
				// that reaches the budget ends the scan, because setting i to the length makes the
				// for loop exit after the switch's break.
				for (int i = 0; i < appBasePath.Length; i++)
				{
					switch (appBasePath[i])
					{
						case '/':
						case '\\':
						case ':':
							{
								if (path.Length == 0)
									break;
								if (path.Length >= appNameState)
								{
									i = appBasePath.Length;
									break;
								}

								storeBasePathTokens.Add(path.ToString());
								path.Clear();
								break;
							}
						default:
							path.Append(appBasePath[i]);
							break;
					}
				}
				path.Clear();
				// Segments longer than 14 characters are shortened to their first six, a dash and
				// their last six, so VeryLongFolderName becomes VeryLo-erName.
				var storeStoragePathTokens = new List<string>(storeBasePathTokens);
				for (var i = 0; i < storeStoragePathTokens.Count; i++)
				{
					var  s = storeStoragePathTokens[i];
					if (s.Length > 14)
						storeStoragePathTokens[i] = s.Substring(0, 6) + "-" + s.Substring(s.Length - 6, 6);
				}

				// Segments of the master storage path, split the same way, are removed from the
				// storage-side list; List.Remove drops only the first exact, case-sensitive match.
				for (int i = 0; i < masterStoragePath.Length; i++)
				{
					switch (masterStoragePath[i])
					{
						case '/':
						case '\\':
						case ':':
							{
								if (path.Length == 0)
									break;
								if (path.Length >= appNameState)
								{
									i = masterStoragePath.Length;
									break;
								}

								storeStoragePathTokens.Remove(path.ToString());
								path.Clear();
								break;
							}
						default:
							path.Append(masterStoragePath[i]);
							break;
					}
				}

				// Duplicates are dropped from the base-side list only after it has been copied.
				storeBasePathTokens         = storeBasePathTokens.Distinct().ToList();
				for (var i = 0; i < storeStoragePathTokens.Count; i++)
				{
					var j = storeStoragePathTokens[i];
					if(j==null || j.Length<3)
						continue;
					for (var z = i; z < storeStoragePathTokens.Count; z++)
					{
						var k = storeStoragePathTokens[i];
						if(k==null || k.Length<3)
							continue;
						storeStoragePathTokens[i]   = k.Replace(j, "");
					}
				}
				// Drops empty and whitespace tokens and duplicates.
				storeStoragePathTokens          = storeStoragePathTokens.Where(x => string.IsNullOrWhiteSpace(x) == false).Distinct().ToList();

				// The name is appended only when no segment already equals it ignoring case; the
				// base side then ends with the given hash.
				if (!storeBasePathTokens.Contains(appNameFromInvalid, StringComparer.OrdinalIgnoreCase))
				{
					storeBasePathTokens.Add(appNameFromInvalid);
				}

				storeBasePathTokens.Add(hash);

				if (!storeStoragePathTokens.Contains(appNameFromInvalid, StringComparer.OrdinalIgnoreCase))
				{
					storeStoragePathTokens.Add(appNameFromInvalid);
				}

				// The storage side ends with both hashes as eight lowercase hex digits, so 255
				// becomes 000000ff.
				storeStoragePathTokens.Add(appBasePathHash.ToString("x8"));
				storeStoragePathTokens.Add(diffOffset.ToString("x8"));

				// The directory is the storage path plus the storage tokens; the reference file is
				// the master storage path plus the base tokens and .ref.
				destinationDirName      = Path.Combine(appStoragePath, string.Join("_", storeStoragePathTokens));
				refFileName             = Path.Combine(masterStoragePath, string.Join("_", storeBasePathTokens) + ".ref");
			}
		}


	}
}
