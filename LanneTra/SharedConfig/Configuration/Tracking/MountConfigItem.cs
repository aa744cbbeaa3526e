/*
 * Resolves a master directory from a mount configuration file found by walking up from a base
 * directory. When the base path or file name is newer than the last seen version, Shot rebuilds
 * the candidate list and then picks the first existing candidate into a FileItem. It reads that
 * file with the supplied reader or as plain text. The trimmed contents become an absolute folder,
 * with relative values resolved against the file's directory. The result is stored in a PathItem
 * whose snapshot Shot returns; empty contents, an unusable path or an exception give a null master
 * path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace LanneTra.SharedConfig.Configuration.Tracking
{
	[DebuggerDisplay("({TrackItemExtensions.GetDiagnosticName(this)}  Version:{this.masterPath.Version}   BasePath:{this.basePath}   MasterPath:{this.masterPath}")]
	internal sealed class MountConfigItem : TrackItem<IPathState>
	{
		private readonly ITrackItem<string> basePath;
		private readonly LanneTra.Configuration.ApplicationSettings.MountConfigurationFileReader mountConfigurationReader;
		private readonly DataItem<Exception> scanError;
		private readonly DataItem<Exception> checkError;
		private readonly DataItem<string> configFileName;
		private readonly FileItem mountConfigFile;
		private readonly PathItem masterPath;
		private readonly ChangeTracker refreshTracker;
		/// <summary>
		/// Candidate file paths, ordered from the base directory up to the root; the first existing
		/// one wins.
		/// </summary>
		private readonly List<string> candidates;

		private DirectoryInfo tmpDiscoveryDirectory;
		/// <summary>
		/// inVersion is the base path version the candidates were built from; anchorVersion is the
		/// FileItem version last acted on.
		/// </summary>
		private long inVersion;
		private long anchorVersion;

		public MountConfigItem(TrackItemContext context, ITrackItem<string> basePath, string mountConfigurationFileName, LanneTra.Configuration.ApplicationSettings.MountConfigurationFileReader mountConfigurationReader)
		: base(context)
		{
			if (mountConfigurationFileName == null) throw new ArgumentNullException(nameof(mountConfigurationFileName));
			this.basePath = basePath ?? throw new ArgumentNullException(nameof(basePath));
			this.mountConfigurationReader = mountConfigurationReader;
			this.checkError = new DataItem<Exception>(context).Assign("MountConfigItemcheckError");
			this.scanError = new DataItem<Exception>(context).Assign("MountConfigItemscanError");
			this.configFileName = new DataItem<string>(context).Assign("MountConfigItemconfigFileName")
				.SetData(ChangeTracker.NoTracking, mountConfigurationFileName);
			this.mountConfigFile = new FileItem(context).Assign("MountConfigItemmountConfigFile");
			this.masterPath = new PathItem(context).Assign("MountConfigItemmasterPath");
			this.refreshTracker = new ChangeTracker(context);
			candidates = new List<string>();
		}

		public override long Version => masterPath.Version;


		public override void Shot(IChangeTracker localTracker, out long version, out IPathState data)
		{
			// The context can ask for a recheck even when the inputs have not changed.
			bool needCheckFileState = Context.NeedRefresh(masterPath);

			using (var refreshScope = refreshTracker.CreateScope())
			{
				var shotBasePath = basePath.Shot();
				var shotName = configFileName.Shot();

				// Собираем кандидатов на файл конфигурации монтирования.
				if (shotBasePath.NewerThan(inVersion) || shotName.NewerThan(inVersion))
				{
					candidates.Clear();
					needCheckFileState = true;

					try
					{
						tmpDiscoveryDirectory = null;
						tmpDiscoveryDirectory = new DirectoryInfo(shotBasePath.Data);
						// Each step adds the file name in one more ancestor directory; for base
						// C:\a\b and name m.cfg the list is C:\a\b\m.cfg, C:\a\m.cfg, C:\m.cfg.
						for (DirectoryInfo discoveryDirectory = tmpDiscoveryDirectory; discoveryDirectory != null; discoveryDirectory = discoveryDirectory.Parent)
						{
							var candidate = Path.Combine(discoveryDirectory.FullName, shotName.Data);
							candidates.Add(candidate);
						}
					}
					catch (Exception exception)
					{
						checkError.Change(refreshScope, exception);
					}

					inVersion = shotBasePath.Version;
				}

				var shotMountConfigFile = mountConfigFile.Shot();

				// Ищем файл конфигурации монтирования.
				if (needCheckFileState || shotMountConfigFile.Data == null)
				{
					string successFile = null;
					foreach (var candidate in candidates)
					{
						if (File.Exists(candidate))
						{
							successFile = candidate;
							break;
						}
					}

					// When no candidate exists, null goes to FileItem, which records the
					// empty-path state.
					shotMountConfigFile = mountConfigFile.Change(refreshScope, successFile);
				}

				// With no recheck, no newer file state and no custom reader, the stored master
				// path is returned as is; a custom reader forces a reread on every Shot.
				if (!needCheckFileState && !shotMountConfigFile.NewerThan(anchorVersion) && mountConfigurationReader == null)
				{
					masterPath.Shot(localTracker, out version, out data);
					return;
				}

				anchorVersion = shotMountConfigFile.Version;
				var configFile = shotMountConfigFile.Data;

				// A custom reader is still called when the file does not exist.
				if (!configFile.Exists && mountConfigurationReader == null)
				{
					masterPath.Change(localTracker, (string)null!, out version, out data);
					return;
				}

				try
				{
					var configFileFullName = configFile.FullName;
					var configFileDirectory = configFile.DirectoryName;

					string rawValue;
					if (mountConfigurationReader != null)
					{
						rawValue = mountConfigurationReader(configFileFullName);
					}
					else
					{
						using (var reader = new StreamReader(configFileFullName))
						{
							rawValue = reader.ReadToEnd();
						}
					}

					if (string.IsNullOrWhiteSpace(rawValue))
					{
						masterPath.Change(localTracker, (string)null!, out version, out data);
						return;
					}

					// Trimming lets a file that holds a path followed by a newline resolve to that
					// path.
					rawValue = rawValue.Trim();

					if (string.IsNullOrEmpty(rawValue))
					{
						masterPath.Change(localTracker, (string)null!, out version, out data);
						return;
					}

					string mountFolder;

					if (Path.IsPathRooted(rawValue))
					{
						mountFolder = Path.GetFullPath(rawValue);
					}
					else
					{
						if (configFileDirectory == null)
						{
							masterPath.Change(localTracker, (string)null!, out version, out data);
							return;
						}

						// A relative value resolves against the config file's folder; e.g.
						// ..\shared in C:\app\mount.cfg gives C:\shared.
						mountFolder = Path.GetFullPath(Path.Combine(configFileDirectory, rawValue));
					}

					if (!Path.IsPathRooted(mountFolder))
					{
						masterPath.Change(localTracker, (string)null!, out version, out data);
						return;
					}

					// The folder is handed to the master PathItem through CreateDirectory, and the
					// returned snapshot supplies both outputs.
					var masterPathItem = masterPath.CreateDirectory(localTracker, mountFolder);
					data = masterPathItem.Data;
					version = data.Version;
				}
				catch (Exception exception)
				{
					// Failures in this block are recorded in checkError and clear the master path,
					// so Shot returns instead of throwing them.
					checkError.Change(refreshScope, exception);
					masterPath.Change(localTracker, (string)null!, out version, out data);
				}
			}
		}
	}
}
