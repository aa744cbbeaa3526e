/*
 * Reads a reference file whose first line names a directory, and resolves that directory against
 * the reference file's own folder when it is relative. It stores the result together with the
 * file's full path and its last write time in UTC. Two instances compare equal only when the path,
 * the write time and the resolved directory all match. The string overload only wraps the path in
 * a FileInfo. Both overloads log failures and return false instead of throwing.
 */
#region

using System;
using System.IO;
using LanneTra.Configuration.Log;

#endregion

namespace LanneTra.Configuration.Inventory
{
    internal sealed class ReferenceFile : IEquatable<ReferenceFile>
    {
        private string fileName;
        private string appConfigIntegralDirectoryName;

        private ReferenceFile(string filePath, DateTime fileChangeTime, string appConfigIntegralDirectory)
        {
            FilePath = filePath;
            FileChangeTime = fileChangeTime;
            AppConfigIntegralDirectory = appConfigIntegralDirectory;
        }

        public static bool TryCreate(string filePath, ISharedConfigLogContext logContext, out ReferenceFile referenceFile)
        {
            try
            {
                var configFileInfo = new FileInfo(filePath);
                return TryCreate(configFileInfo, logContext, out referenceFile);
            }
            catch (Exception e)
            {
                logContext.Error(e.ToString());
                referenceFile = null;
                return false;
            }
        }

        public static bool TryCreate(FileInfo referenceFileInfo, ISharedConfigLogContext logContext, out ReferenceFile referenceFile)
        {
            try
            {
                // Refresh discards cached FileInfo data, so Exists and LastWriteTimeUtc reflect
                // the disk at this moment.
                referenceFileInfo.Refresh();
                if (!referenceFileInfo.Exists)
                {
                    logContext.Error("Не найден файл [" + referenceFileInfo.FullName + "]");
                    referenceFile = null;
                    return false;
                }

                string integralPath;
                using (var streamReader = referenceFileInfo.OpenText())
                    integralPath = streamReader.ReadLine()?.Trim();
                if (string.IsNullOrWhiteSpace(integralPath))
                {
                    logContext.Error("Из референсного файла [" + referenceFileInfo.FullName + "] не удалось прочитать путь к директории сборки конфигурации.");
                    referenceFile = null;
                    return false;
                }

                // For example, a reference file C:\cfg\app.ref with first line ..\build\x resolves
                // to C:\build\x through GetFullPath. If the file's folder cannot be determined,
                // the method returns false without logging.
                if (!Path.IsPathRooted(integralPath))
                {
                    var configurationDirectory = Path.GetDirectoryName(referenceFileInfo.FullName);
                    if (!string.IsNullOrWhiteSpace(configurationDirectory))
                        integralPath = Path.GetFullPath(Path.Combine(configurationDirectory, integralPath));
                    else
                    {
                        referenceFile = null;
                        return false;
                    }
                }

                referenceFile = new ReferenceFile(referenceFileInfo.FullName, referenceFileInfo.LastWriteTimeUtc, integralPath);
                return true;
            }
            catch (Exception e)
            {
                logContext.Error(e.ToString());
                referenceFile = null;
                return false;
            }
        }

        public string FilePath { get; }

        public DateTime FileChangeTime { get; }

        public string AppConfigIntegralDirectory { get; }

        /// <summary>
        /// Both values are computed once and then cached. The directory name is the last segment of
        /// AppConfigIntegralDirectory, for example x for C:\build\x.
        /// </summary>
        public string AppConfigIntegralDirectoryName => appConfigIntegralDirectoryName ?? (appConfigIntegralDirectoryName = new DirectoryInfo(AppConfigIntegralDirectory).Name);

        public string GetFileName() => fileName ?? (fileName = Path.GetFileName(FilePath));

        /// <summary>
        /// Both paths are compared through PathStringComparer, and the change times must be exactly
        /// equal.
        /// </summary>
        public bool Equals(ReferenceFile other) =>
            !ReferenceEquals(other, null)
            && (ReferenceEquals(this, other)
                || PathStringComparer.Equals(FilePath, other.FilePath) && FileChangeTime.Equals(other.FileChangeTime) && PathStringComparer.Equals(AppConfigIntegralDirectory, other.AppConfigIntegralDirectory));

        public static bool operator ==(ReferenceFile left, ReferenceFile right) => Equals(left, right);

        public static bool operator !=(ReferenceFile left, ReferenceFile right) => !Equals(left, right);

        public override bool Equals(object obj) => ReferenceEquals(this, obj) || obj is ReferenceFile other && Equals(other);

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = 359;
                hashCode = (hashCode * 31) + FilePath?.GetHashCode() ?? 0;
                hashCode = (hashCode * 31) + FileChangeTime.GetHashCode();
                hashCode = (hashCode * 31) + AppConfigIntegralDirectory?.GetHashCode() ?? 0;
                return hashCode;
            }
        }
    }
}
