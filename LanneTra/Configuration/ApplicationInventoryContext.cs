/*
 * Runs an application inventory from a parsed declaration document and derives a storage directory
 * and a reference file name from the app name, base path and hashes. It then writes the inventory
 * XML and the variable definitions XML into that directory. Refresh reads the declaration, builds
 * and prepares the inventory, and calls DetermineAppStore. Inside one ChangeTracker scope it
 * records paths, hashes, documents and time in tracked items that share a single tracking context,
 * then writes both files. FlushIfNeeded later rewrites either file from the stored documents when
 * its tracked file state reports the file missing. Nested log classes adapt the shared-config
 * logging interfaces to a level-filtered writer whose per-message throttling state is static and
 * shared by every LogContext.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using LanneTra.SharedConfig.Configuration.Tracking;
using LanneTra.Configuration.Inventory;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration
{
    /// <summary>
    /// The debugger shows the version of refreshTracker, the tracker whose scope wraps every
    /// tracked change made by Refresh.
    /// </summary>
    [DebuggerDisplay("(ApplicationInventoryContext) ({" + nameof(refreshTracker) + ".Version})")]
    internal sealed class ApplicationInventoryContext
    {
        /// <summary>
        /// Set once by the static constructor and passed as a string to PathInventoryWriter on
        /// every Refresh.
        /// </summary>
        public static readonly ISemanticVersion InventoryAlgorithmsVersion;
        /// <summary>
        /// File names are joined to the storage directory both when setting the tracked path items
        /// and when writing the files in Refresh.
        /// </summary>
        private const string ApplicationInventoryFileName = "application.inv.xml";
        internal const string VariablesDefsXmlFileName = "variables.defs.xml";

        private readonly ChangeTracker refreshTracker;

        /// <summary>
        /// Tracked items hold the result of the last successful Refresh; the public properties and
        /// both write methods read them back through Shot().Data rather than keeping their own
        /// copies.
        /// </summary>
        private readonly DataItem<DateTime> appInventoryTime;
        private readonly DataItem<string> appInventoryHash;
        private readonly DataItem<XDocument> appInventoryXml;
        private readonly FilePathItem appInventoryFilePath;
        private readonly FileItem appInventoryFile;
        private readonly DataItem<string> variablesDefsHash;
        private readonly DataItem<XDocument> variablesDefsXml;
        private readonly FilePathItem variablesDefsFilePath;
        private readonly FileItem variablesDefsFile;
        private readonly PathItem storageDirPath;

        #region LogContext

        /// <summary>
        /// Adapts ISharedConfigLogContext onto LogContext. Parents and writers are unwrapped only
        /// when they are instances of the nested adapter types here; any other implementation is
        /// treated as absent.
        /// </summary>
        private sealed class InventorySharedConfigLogContext : ISharedConfigLogContext
        {
            private readonly LogContext logContext;

            /// <summary>
            /// The parent's LogContext is used only if the parent is an
            /// InventorySharedConfigLogContext. With null or another implementation, the new
            /// context has no parent and falls back to a new ConsoleLogWriter.
            /// </summary>
            public InventorySharedConfigLogContext(string name, ISharedConfigLogContext parent, bool isVerbose)
            {
                this.logContext = new LogContext(name, (parent as InventorySharedConfigLogContext)?.logContext, null, isVerbose);
            }

            /// <summary>
            /// Same fallback rules, but with an explicit level; Refresh and FlushIfNeeded pass
            /// LogLevel.Off here.
            /// </summary>
            public InventorySharedConfigLogContext(string name, ISharedConfigLogContext parent, LogLevel level)
            {
                this.logContext = new LogContext(name, (parent as InventorySharedConfigLogContext)?.logContext, null, level);
            }

            public InventorySharedConfigLogContext(LogContext logContext)
            {
                this.logContext = logContext;
            }

            #region ISharedConfigLogContext

            public bool IsVerbose => logContext.IsVerbose;

            /// <summary>
            /// A writer that is not an InventorySharedConfigLogWriter unwraps to null, so the
            /// derived context keeps the current writer; the level is always inherited.
            /// </summary>
            public ISharedConfigLogContext Derive(string derivedName, ISharedConfigLogWriter derivedSharedConfigLogWriter = null)
            {
                return new InventorySharedConfigLogContext(logContext.Derive(derivedName, (derivedSharedConfigLogWriter as InventorySharedConfigLogWriter)?.LogWriter));
            }

            public void Info(string message)
            {
                logContext.Info(message);
            }

            public void Info(string message, TimeSpan idleTime)
            {
                logContext.Info(message, idleTime);
            }

            public void Verbose(string message)
            {
                logContext.Verbose(message);
            }

            public void Warn(string message)
            {
                logContext.Warn(message);;
            }

            public void Warn(string message, TimeSpan idleTime)
            {
                logContext.Warn(message, idleTime);
            }

            public void Error(string message)
            {
                logContext.Error(message);
            }

            public void Error(string message, TimeSpan idleTime)
            {
                logContext.Error(message, idleTime);
            }

            #endregion ISharedConfigLogContext
        }

        /// <summary>
        /// Exposes the wrapped ILogWriter so Derive can pass it through to LogContext.Derive.
        /// </summary>
        private sealed class InventorySharedConfigLogWriter : ISharedConfigLogWriter
        {
            internal readonly ILogWriter LogWriter;

            public InventorySharedConfigLogWriter(ILogWriter logWriter)
            {
                LogWriter = logWriter;
            }

            #region ISharedConfigLogWriter

            public void Info(string message)
            {
                LogWriter.Info(message);
            }

            public void Warn(string message)
            {
                LogWriter.Warn(message); ;
            }

            public void Error(string message)
            {
                LogWriter.Error(message);
            }

            #endregion ISharedConfigLogWriter
        }

        /// <summary>
        /// Forwards each call to the writer only if the context's level has the matching flag; the
        /// idle-time overloads must also pass the TestMessage throttle.
        /// </summary>
        private class LogContext
        {
            private readonly string name;
            private readonly ILogWriter logWriter;

            private readonly LogLevel level;

            /// <summary>
            /// Key is the message's hash code, value is the UTC time until which that message is
            /// suppressed; static, so shared by all LogContext instances and threads.
            /// </summary>
            private static readonly ConcurrentDictionary<int, DateTime> IdleMessages = new ConcurrentDictionary<int, DateTime>();
            /// <summary>
            /// Earliest UTC time at which CleanupIdleMessages may scan again; SyncRoot serializes
            /// the scans.
            /// </summary>
            private static DateTime cleanupTimeUtc;
            private static readonly object SyncRoot = new object();

            /// <summary>
            /// isVerbose maps to a single flag: Verbose alone or Error alone. Because HasFlag tests
            /// exact bits, a verbose context (0b01000) writes only Verbose messages and drops Info,
            /// Warn and Error.
            /// </summary>
            public LogContext(string name, ILogWriter logWriter, bool isVerbose)
            {
                this.name = name;
                this.logWriter = logWriter ?? new ConsoleLogWriter();
                this.level = isVerbose ? LogLevel.Verbose : LogLevel.Error;
            }

            /// <summary>
            /// Writer precedence: the explicit writer, then the parent's writer, then a new console
            /// writer.
            /// </summary>
            public LogContext(string name, LogContext logContext, ILogWriter logWriter, bool isVerbose)
            {
                this.name = name;
                this.logWriter = logWriter ?? logContext?.logWriter ?? new ConsoleLogWriter();
                this.level = isVerbose ? LogLevel.Verbose : LogLevel.Error;
            }

            public LogContext(string name, LogContext logContext, ILogWriter logWriter, LogLevel level)
            {
                this.name = name;
                this.logWriter = logWriter ?? logContext?.logWriter ?? new ConsoleLogWriter();
                this.level = level;
            }

            public bool IsVerbose => this.level.HasFlag(LogLevel.Verbose);

            /// <summary>
            /// Passing newLogWriter ?? this.logWriter means a null argument keeps this context's
            /// writer; the level is copied unchanged.
            /// </summary>
            public LogContext Derive(string derivedName, ILogWriter newLogWriter)
            {
                return new LogContext(derivedName, this, newLogWriter ?? this.logWriter, this.level);
            }

            /// <summary>
            /// With LogLevel.Off (0), no HasFlag check here passes, so every message is dropped.
            /// </summary>
            public void Info(string message)
            {
                if (this.level.HasFlag(LogLevel.Info))
                {
                    this.logWriter.Info(message);
                }
            }

            public void Verbose(string message)
            {
                if (this.level.HasFlag(LogLevel.Verbose))
                {
                    this.logWriter.Verbose(message);
                }
            }

            public void Warn(string message)
            {
                if (this.level.HasFlag(LogLevel.Warning))
                {
                    this.logWriter.Warn(message);
                }
            }

            public void Error(string message)
            {
                if (this.level.HasFlag(LogLevel.Error))
                {
                    this.logWriter.Error(message);
                }
            }

            /// <summary>
            /// The level is checked first, so TestMessage, and its update of the shared dictionary,
            /// runs only for messages that would actually be written.
            /// </summary>
            public void Info(string message, TimeSpan idleTime)
            {
                if (this.level.HasFlag(LogLevel.Info) && TestMessage(message, idleTime))
                {
                    this.logWriter.Info(message);
                }
            }

            public void Warn(string message, TimeSpan idleTime)
            {
                if (this.level.HasFlag(LogLevel.Warning) && TestMessage(message, idleTime))
                {
                    this.logWriter.Warn(message);
                }
            }

            public void Error(string message, TimeSpan idleTime)
            {
                if (this.level.HasFlag(LogLevel.Error) && TestMessage(message, idleTime))
                {
                    this.logWriter.Error(message);
                }
            }

            public void Versbose(string message, TimeSpan idleTime)
            {
                if (this.level.HasFlag(LogLevel.Verbose) && TestMessage(message, idleTime))
                {
                    this.logWriter.Verbose(message);
                }
            }

            /// <summary>
            /// Returns true the first time a message is seen or once its window has passed, and
            /// false while the window is open. Example: with an idle time of 10s, a message at t=0
            /// is written and a repeat at t=3 is suppressed. A repeat at t=11 is written again and
            /// opens a new window ending at t=21.
            /// </summary>
            private static bool TestMessage(string message, TimeSpan idleTime)
            {
                int key = message.GetHashCode();
                if (IdleMessages.TryGetValue(key, out DateTime idleTimeOutTime))
                {
                    if (DateTime.UtcNow < idleTimeOutTime) return false;
                }

                // Suppressed calls return earlier, so only a written message sets or moves the
                // deadline; AddOrUpdate stores UtcNow + idleTime whether or not the key already
                // existed.
                IdleMessages.AddOrUpdate(key, DateTime.UtcNow + idleTime, (i, time) => DateTime.UtcNow + idleTime);

                CleanupIdleMessages();

                return true;
            }

            private static void CleanupIdleMessages()
            {
                // This check runs outside the lock, so most calls return without locking; scans
                // happen at most about once every five seconds.
                if (DateTime.UtcNow < cleanupTimeUtc) return;

                lock (SyncRoot)
                {
                    var toRemove = new List<int>();

                    // Expired keys are collected first and removed afterwards, dropping entries
                    // whose deadline has passed so the dictionary does not keep growing.
                    foreach (KeyValuePair<int, DateTime> kvp in IdleMessages)
                    {
                        if (kvp.Value < DateTime.UtcNow) toRemove.Add(kvp.Key);
                    }

                    foreach (int keyToRemove in toRemove)
                    {
                        IdleMessages.TryRemove(keyToRemove, out DateTime _);
                    }

                    cleanupTimeUtc = DateTime.UtcNow + TimeSpan.FromSeconds(5);
                }
            }
        }

        /// <summary>
        /// Bit flags: a level such as Info | Error (0b00101) would pass both the Info and the Error
        /// checks. Off matches nothing in LogContext because every check tests a nonzero bit.
        /// </summary>
        [Flags]
        private enum LogLevel
        {
            Off = 0b00000,
            Info = 0b00001,
            Warning = 0b00010,
            Error = 0b00100,
            Verbose = 0b01000
        }

        #endregion LogContext

        /// <summary>
        /// Parses the fixed string "1.0.0" once, before any instance exists; Refresh calls ToString
        /// on the result.
        /// </summary>
        static ApplicationInventoryContext()
        {
            SemanticVersion.TryParse("1.0.0", out InventoryAlgorithmsVersion);
        }

        /// <summary>
        /// Every tracked item is built on the same TrackItemContext, and refreshTracker is created
        /// from that context after all of them.
        /// </summary>
        public ApplicationInventoryContext()
        {
            var trackItemContext = new TrackItemContext();

            // Determine inventory storage path
            storageDirPath = new PathItem(trackItemContext);

            // single item
            appInventoryTime = new DataItem<DateTime>(trackItemContext);

            // body chain 1
            appInventoryFile = new FileItem(trackItemContext);
            appInventoryFilePath = new FilePathItem(trackItemContext);

            // body chain 2
            appInventoryHash = new DataItem<string>(trackItemContext);
            appInventoryXml = new DataItem<XDocument>(trackItemContext);

            // body chain 1
            variablesDefsFile = new FileItem(trackItemContext);
            variablesDefsFilePath = new FilePathItem(trackItemContext);

            // body chain 2
            variablesDefsHash = new DataItem<string>(trackItemContext);
            variablesDefsXml = new DataItem<XDocument>(trackItemContext);

            this.refreshTracker = new ChangeTracker(trackItemContext);
        }

        #region Members
        /// <summary>
        /// Gets the time of the last refresh
        /// </summary>
        public DateTime InventoryTime => this.appInventoryTime.Shot().Data;

        /// <summary>
        /// Each property returns the data last recorded through Change in Refresh.
        /// </summary>
        public string StorageDirectoryPath => this.storageDirPath.Shot().Data.FullName;

        public XDocument InventoryDocument => this.appInventoryXml.Shot().Data;

        public string InventoryFilePath => this.appInventoryFilePath.Shot().Data;

        public string InventoryHash => this.appInventoryHash.Shot().Data;

        public XDocument VariablesDocument => this.variablesDefsXml.Shot().Data;

        public string VariablesFilePath => this.variablesDefsFilePath.Shot().Data;

        public string VariablesHash => this.variablesDefsHash.Shot().Data;
        #endregion Members

        #region Implementation
        /// <summary>
        /// Returns false and sets both out values to null when the declaration cannot be read, the
        /// app is not configured for inventory, preparation fails or any step inside the try
        /// throws. File write failures are only logged and still return true.
        /// </summary>
        public bool Refresh(
            string appName,
            string appBasePath,
            string appStoragePath,
            string appDecFilePath,
            XDocument declarationDocument,
            string declarationHash,
            out string destinationDirName,
            out string refFileName)
        {
            // The scope variable _ is passed to every Change, SetPath and SetFile call below. The
            // using block disposes it on every return path, including the failures.
            using (ChangeTracker.Scope _ = this.refreshTracker.CreateScope())
            {
                // With level Off and no parent, all Info, Verbose, Warn and Error calls on this
                // context are dropped; raise the level here to see them.
                var logContext = new InventorySharedConfigLogContext(
                    "AppInventory.Refresh",
                    null,
                    LogLevel.Off);

                // One aggregator collects alerts from declaration reading, inventory building and
                // writing.
                var inventoryAlertAgr = new AlertAggregator();

                var applicationDeclaration = new ApplicationDeclaration(appDecFilePath, inventoryAlertAgr);

                // These two checks run before the try block, so an exception from TryRead or
                // GetCanProceed propagates to the caller instead of being turned into false.
                if (!applicationDeclaration.TryRead(declarationDocument, logContext))
                {
                    logContext.Error("Не удалось прочитать файл описателя приложения [" + appDecFilePath + "].");
                    destinationDirName = null;
                    refFileName = null;

                    return false;
                }

                if (!applicationDeclaration.GetCanProceed())
                {
                    logContext.Verbose("Приложение не настроено для инвентаризации [" + applicationDeclaration.FilePath + "].");
                    destinationDirName = null;
                    refFileName = null;
                    return false;
                }

                try
                {
                    string decSha256Hash = declarationHash;

                    logContext.Verbose("Запуск инвентаризации: " + decSha256Hash);
                    ApplicationPathInventory inventory = InventoryUtil.InventoryApp(
                            decSha256Hash,
                            applicationDeclaration,
                            inventoryAlertAgr,
                            logContext);
                    // The hashes and documents may be read from this result only after Prepare
                    // returns true.
                    PathInventoryWriter.ApplicationInventoryWriteResult inventoryWriteResult = PathInventoryWriter.WriteApplicationInventory(inventory, inventoryAlertAgr, logContext, InventoryAlgorithmsVersion.ToString());

                    if (!inventoryWriteResult.Prepare())
                    {
                        logContext.Error("Не удалось подготовить xml-документы для инвентаризации");
                        destinationDirName = null;
                        refFileName = null;
                        return false;
                    }

                    // Assigns both out values. If a later step throws, the catch block resets them
                    // to null.
                    DetermineAppStore(
                        appName,
                        appBasePath,
                        appStoragePath,
                        declarationHash,
                        inventoryWriteResult.GetInventoryHash(),
                        out destinationDirName,
                        out refFileName);

                    // The id is the reference file name, so DetermineAppStore must run first.
                    inventoryWriteResult.SetId(refFileName);

                    string dirPath = destinationDirName;

                    // Сохраняем путь для доступа, последующего кэширования
                    this.storageDirPath.Change(_, dirPath);

                    // body chain 1
                    IDataItem<string> appInventoryFilePath = this.appInventoryFilePath.SetPath(_, dirPath).SetFile(_, ApplicationInventoryFileName).Shot();
                    // The path item is set in two steps, directory then file name, and its
                    // snapshot feeds the file item; FlushIfNeeded later reads that file item's
                    // Exists and FullName.
                    this.appInventoryFile.Change(_, appInventoryFilePath);

                    // body chain 2
                    this.appInventoryHash.Change(_, inventoryWriteResult.GetInventoryHash(), needIncrementVersion: false);
                    // The XML items must hold the new documents before WriteInventory and
                    // WriteVariables run, because those methods read the documents back from these
                    // items, not from inventoryWriteResult.
                    this.appInventoryXml.Change(_, inventoryWriteResult.GetInventoryXDocument(), needIncrementVersion: false);

                    // body chain 1
                    IDataItem<string> variablesDefsFilePath = this.variablesDefsFilePath.SetPath(_, dirPath).SetFile(_, VariablesDefsXmlFileName).Shot();
                    this.variablesDefsFile.Change(_, variablesDefsFilePath);

                    // body chain 2
                    this.variablesDefsHash.Change(_, inventoryWriteResult.GetVariablesDefsHash(), needIncrementVersion: false);
                    this.variablesDefsXml.Change(_, inventoryWriteResult.GetVariablesDefsXDocument(), needIncrementVersion: false);

                    // CreateDirectory also creates any missing parent directories of dirPath.
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }

                    string filePath = Path.Combine(dirPath, ApplicationInventoryFileName);

                    // A failed write is logged, and Refresh carries on to the variables file and
                    // returns true.
                    if (!WriteInventory(filePath, out Exception e))
                    {
                        logContext.Error("Не удалось записать файл инвентаризаци. Причина: " + e.Message);
                    }

                    string variableDefsXmlFilePath = Path.Combine(dirPath, VariablesDefsXmlFileName);

                    if (!WriteVariables(variableDefsXmlFilePath, out Exception variableDefsParseException))
                    {
                        logContext.Error("Не удалось записать файл инвентаризаци. Причина: " + variableDefsParseException.Message);
                    }

                    logContext.Info("Создан инвентаризационный пакет в [" + dirPath + "].");
                    // The time is recorded in UTC, and only after both writes have been attempted.
                    this.appInventoryTime.Change(_, DateTime.UtcNow, needIncrementVersion: false);
                }
                catch (Exception e)
                {
                    // This catch covers everything from the inventory onward, including
                    // DetermineAppStore, directory creation and exceptions thrown by the tracked
                    // items.
                    logContext.Error($"Произошла ошибка во время инвентаризации: {e}");
                    destinationDirName = null;
                    refFileName = null;
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Recreates the storage directory recorded by the last Refresh, then writes only the files
        /// whose tracked state reports them as missing, using the stored documents. Files that
        /// exist are left untouched even if their content differs. Logging is set to Off here as in
        /// Refresh.
        /// </summary>
        public void FlushIfNeeded()
        {
            IPathState path = this.storageDirPath.Shot().Data;

            if (!Directory.Exists(path.FullName))
            {
                Directory.CreateDirectory(path.FullName);
            }

            IDataItem<IFileState> appInventoryFile = this.appInventoryFile.Shot();
            IDataItem<IFileState> variablesDefsFile = this.variablesDefsFile.Shot();

            var logContext = new InventorySharedConfigLogContext(
                "AppInventory.Flush",
                null,
                LogLevel.Off);

            if (!appInventoryFile.Data.Exists)
            {
                string filePath = appInventoryFile.Data.FullName;

                if (!WriteInventory(filePath, out Exception e))
                {
                    logContext.Error("Не удалось записать файл инвентаризаци. Причина: " + e.Message);
                }
            }

            if (!variablesDefsFile.Data.Exists)
            {
                string filePath = variablesDefsFile.Data.FullName;

                if (!WriteVariables(filePath, out Exception variableDefsParseException))
                {
                    logContext.Error("Не удалось записать файл инвентаризаци. Причина: " + variableDefsParseException.Message);
                }
            }
        }

        public void Clean()
        {

        }

        public bool IsOutdated()
        {
            return false;
        }

        /// <summary>
        /// Saves the stored inventory document to a stream from File.OpenWrite with default
        /// XDocument formatting. If saving throws but a file exists at the path, the exception is
        /// discarded and null is reported.
        /// </summary>
        private bool WriteInventory(string filePath, out Exception exception)
        {
            try
            {
                using (var fs = File.OpenWrite(filePath))
                {
                    XDocument document = this.appInventoryXml.Shot().Data;
                    document.Save(fs);
                }

                exception = null;
                return true;
            }
            catch (Exception e)
            {
                if (File.Exists(filePath))
                {
                    exception = null;
                    return true;
                }

                exception = e;
                return true; // NOTE do not stop execution
            }
        }

        /// <summary>
        /// Writes the stored variables document with an indenting XmlWriter. It returns false with
        /// the exception only when saving throws and no file exists at the path; an existing file
        /// counts as success.
        /// </summary>
        private bool WriteVariables(string filePath, out Exception exception)
        {
            try
            {
                using (XmlWriter writer = XmlWriter.Create(filePath, new XmlWriterSettings() { Indent = true }))
                {
                    XDocument document = this.variablesDefsXml.Shot().Data;
                    document.Save(writer);
                }

                exception = null;
                return true;
            }
            catch (Exception e)
            {
                if (File.Exists(filePath))
                {
                    exception = null;
                    return true;
                }

                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Builds the directory name from the app name and shortened long path components, plus hex
        /// hashes of the base path and the inventory hash. Builds the reference file name from the
        /// short path components, the app name and the declaration hash. Example: with base path
        /// C:\Apps\Sales\bin, name Sales and declaration hash abc, the result is refFileName
        /// C_Apps_Sales_abc.ref and a directory under appStoragePath named Sales followed by two
        /// 8-digit hex hashes.
        /// </summary>
        private static void DetermineAppStore(
            string appNameValue,
            string appBasePath,
            string appStoragePath,
            string declarationHash,
            string inventoryHash,
            out string destinationDirName,
            out string refFileName)
        {
            #region Project name

            // Collects, in order, the characters of the name that are not in
            // Path.GetInvalidPathChars; k ends as their count. A null name throws here, which
            // Refresh's catch turns into false.
            var invalidCharacters = new char[appNameValue.Length];

            // compute directory name
            int k = 0;

            char[] invalidPathCharacters = Path.GetInvalidPathChars();

            foreach (var ch in appNameValue.ToCharArray())
            {
                if (invalidPathCharacters.Contains(ch))
                {
                    continue; // skip incorrect character
                }
                else
                {
                    invalidCharacters[k++] = ch;
                }
            }

            // 128 characters are shared between the name and path components; whatever the name
            // does not use becomes the limit checked while splitting the base path.
            int budget = 128;

            string artefactName = appNameValue;

            // When k is 0 (an empty name or every character invalid), artefactName stays the raw
            // name and the budget stays 128. Example: 200 kept characters give a 128-character
            // name and a budget of 0.
            if (k > 0)
            {
                artefactName = new string(invalidCharacters, 0, Math.Min(budget, k));
                budget -= artefactName.Length;
            }
            #endregion Project name

            // compute unique path
            uint[] digits = new uint[4];

            // Both hashes are later formatted as 8 hex digits; the digits array is reused for both
            // calls.
            int deploymentInventoryHash = MurMurHash3.CalcHash(appBasePath, digits);

            // compute unique inventory
            int inventoryInventoryHash = MurMurHash3.CalcHash(inventoryHash, digits);

            // DEP Inventory reference file name
            var sb = new StringBuilder();
            var fileNameParts = new List<string>();

            int i = 0;

            // Splits appBasePath on '/', '\\' and ':'. A component is added only when a separator
            // follows it, so trailing text is dropped. Example: C:\Apps\Sales\bin yields C, Apps
            // and Sales; the empty text between ':' and '\\' is skipped, and bin is never added.
            while (i < appBasePath.Length)
            {
                char ch = appBasePath[i];

                if (ch == '/' || ch == '\\' || ch == ':')
                {
                    string component = sb.ToString();

                    if (component == "") // skip all '/' folowed by '/'
                    {
                        // just skip current iteration and handle next one
                    }
                    else if (sb.Length >= budget)
                    {
                        // A component at or above the remaining budget stops the scan; with a
                        // budget of 0, the first non-empty component ends it and the list stays
                        // empty.
                        break;
                    }
                    else
                    {
                        fileNameParts.Add(component);
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(ch);
                }

                i++;
            }

            sb.Clear();

            var hashFileNameParts = new List<string>(fileNameParts);

            {
                int j = 0;

                while (j < hashFileNameParts.Count)
                {
                    string part = hashFileNameParts[j];

                    // Components longer than 14 characters become the first six characters, a dash
                    // and the last six. Example: VeryLongFolderName (18) becomes VeryLo-erName.
                    if (part.Length > 14)
                    {
                        string tmp = part.Substring(0, 6) + "-" + part.Substring(part.Length - 6, 6);

                        hashFileNameParts[j] = tmp;
                    }

                    j++;
                }
            }


            // Rescans the path with the same splitting and removes each original component from
            // the hash list. Unshortened parts match exactly and are removed, while shortened ones
            // no longer match and remain. Example: C:\Apps\VeryLongFolderName\bin leaves only
            // VeryLo-erName.
            i = 0;
            while (i < appBasePath.Length)
            {
                char ch = appBasePath[i];

                if (ch == '/' || ch == '\\' || ch == ':')
                {
                    string component = sb.ToString();

                    if (component == "") // skip all '/' followed by '/'
                    {
                        // just skip current iteration and handle next one
                    }
                    else if (sb.Length >= budget)
                    {
                        break;
                    }
                    else
                    {
                        hashFileNameParts.Remove(component);
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(ch);
                }

                i++;
            }

            // Repeated components of the reference name, such as two folders with the same name,
            // are kept once.
            fileNameParts = fileNameParts.Distinct().ToList();

            // reduce path
            {
                for (int j = 0; j < hashFileNameParts.Count; j++)
                {
                    string item = hashFileNameParts[j];

                    if (item == null || item.Length < 3)
                        continue;

                    for (int n = j; n < hashFileNameParts.Count; n++)
                    {
                        string testItem = hashFileNameParts[j];
                        if (testItem == null || testItem.Length < 3)
                            continue;

                        hashFileNameParts[j] = testItem.Replace(item, ""); // exclude duplicates
                    }
                }

                // Drops duplicate entries and any that are empty or whitespace.
                hashFileNameParts = hashFileNameParts
                    .Distinct()
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .ToList();
            }

            // The name is appended only if no component already equals it ignoring case; the
            // declaration hash is then always the last part of the reference name.
            if (!fileNameParts.Contains(artefactName, StringComparer.OrdinalIgnoreCase))
            {
                fileNameParts.Add(artefactName);
            }

            fileNameParts.Add(declarationHash);

            if (!hashFileNameParts.Contains(artefactName, StringComparer.OrdinalIgnoreCase))
            {
                hashFileNameParts.Add(artefactName);
            }

            // Format x8 prints the int in two's complement as 8 lowercase hex digits: 255 gives
            // 000000ff, and -1 gives ffffffff.
            hashFileNameParts.Add(deploymentInventoryHash.ToString("x8"));
            hashFileNameParts.Add(inventoryInventoryHash.ToString("x8"));

            // Parts are joined with underscores. refFileName is a bare file name without a
            // directory, and Refresh later uses it as the inventory id.
            destinationDirName = Path.Combine(appStoragePath, string.Join("_", hashFileNameParts));
            refFileName = string.Join("_", fileNameParts) + ".ref";
        }

        #endregion Implementation
    }
}
