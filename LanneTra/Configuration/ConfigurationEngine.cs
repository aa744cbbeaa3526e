/*
 * Keeps one polling engine per application declaration path, name and version, and builds typed
 * configuration objects from the versions those engines publish. A single static driver owns a
 * background thread. About once a second it lets each engine refresh its context and inventory,
 * queues each engine's change handlers on the thread pool, and collects the data and versions
 * still held by live configuration builders. It then writes vital files that confirm their use and
 * dumps the versions in use to a per-process file. Engines publish progress through a state
 * iteration and a monitor pulse, which WaitChanges callers block on. Typed objects come from
 * per-type builder adapters, found through an explicit factory, a static Builder method or a
 * constructor.
 */
using LanneTra.Configuration.Inventory;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace LanneTra.Configuration
{
    /// <summary>
    /// Механизм обработки конфигурации приложения
    /// </summary>
    [DebuggerDisplay("(ConfigurationEngine) ({Status})")]
    public sealed class ConfigurationEngine
    {
        /// <summary>
        /// Subscribed change handlers. The list is also its own lock for subscribe, unsubscribe,
        /// expiry cleanup and the handler calls.
        /// </summary>
        private readonly List<SubscribeHandler> handlers;
        private readonly int engineId;
        private readonly CancellationToken cancellationToken;
        private readonly ApplicationSettings applicationSettings;
        private readonly ApplicationContext applicationContext;
        private readonly ApplicationScope applicationScope;
        /// <summary>
        /// Monitor that WaitChanges and Initialize sleep on in 30 ms slices. Processing pulses it
        /// whenever the published state iteration changes, so waiters wake early instead of waiting
        /// for the timeout.
        /// </summary>
        private readonly object waitStoreSyncObject;

        /// <summary>
        /// Loaded inventory, or null after a load or context failure. Readers copy it to a local
        /// before use because the driver thread can replace it at any time.
        /// </summary>
        private volatile ApplicationInventoryData inventoryData;
        /// <summary>
        /// Current set of versions. Processing replaces it with the result of UpdateVersions, and
        /// the driver reads it from every engine when choosing the version to dump.
        /// </summary>
        private volatile ConfigurationVersionComposition composition;
        /// <summary>
        /// 0 until the first processing pass that reaches the inventory step, 1 after a pass with
        /// inventory, -1 after a pass without one. Status maps these values.
        /// </summary>
        private volatile int initializeStatus;
        /// <summary>
        /// Earliest GetCurrentTime value at which Processing does work again. It is set 30 units
        /// ahead after a context failure and 10000 ahead after a pass with inventory. It is left
        /// unchanged when the inventory fails to load, so the next driver tick tries again.
        /// </summary>
        private long waitTime;
        /// <summary>
        /// Earliest time for the next periodic write of vital files in ConfirmUseVersions. An item
        /// that has never been confirmed forces an earlier write.
        /// </summary>
        private long confirmTime;

        /// <summary>
        /// Published iteration of the composition, where -2 means no usable inventory. It is
        /// written with Interlocked and compared by WaitChanges callers against the last value they
        /// saw.
        /// </summary>
        private long stateIteration;
        /// <summary>
        /// State iteration the change handlers last ran for. It starts at -2 like stateIteration,
        /// so handlers are not called until the state first moves.
        /// </summary>
        private long changesIteration;
        /// <summary>
        /// Reentrance counter for CallChangeHandlers. Only the call that raises it from 0 to 1 runs
        /// the handlers, and that call resets it to 0 when done.
        /// </summary>
        private int callChangesExecutingCount;

        /// <summary>
        /// Last committed processing iteration. Each pass tries iteration + 1 and keeps it only
        /// when the inventory load or refresh reports a change.
        /// </summary>
        private long iteration;

        /// <summary>
        /// Last failure from the context refresh or the inventory load. LoadIfNeed can also set it
        /// through its out parameter.
        /// </summary>
        private Exception lastInitializeException;
        /// <summary>
        /// Last failure reported while refreshing an already loaded inventory into a configuration.
        /// </summary>
        private Exception lastRegularException;
        private readonly ConfigurationVariablePreprocessorRegistry variablePreprocessorRegistry;
        /// <summary>
        /// Version recorded by RememberStableVersion. CompatibilityBroken checks whether the latest
        /// version still lists it in its history.
        /// </summary>
        private ConfigurationVersionToken stableVersionToken;

        /// <summary>
        /// Private, so engines are created only by the driver's GetOrCreateInstance and each key
        /// maps to one instance.
        /// </summary>
        private ConfigurationEngine(ApplicationSettings applicationSettings, int engineId, CancellationToken cancellationToken)
        {
            this.applicationSettings = applicationSettings;
            this.engineId = engineId;
            this.cancellationToken = cancellationToken;
            var context = ConfigurationContext.Global;
            // Name and version pass through the global name table's registration, and the scope is
            // built from the strings returned by it.
            var applicationName = InternalNameTable.KnownString.Register(context.NameTable, applicationSettings.Name).StringValue;
            var applicationVersion = InternalNameTable.KnownString.Register(context.NameTable, applicationSettings.Version).StringValue;
            this.applicationScope = ApplicationScope.Create(applicationName, applicationVersion);
            this.applicationContext = new ApplicationContext(applicationScope, this.applicationSettings.MountConfigurationFileName, this.applicationSettings.MountConfigurationReader);
            this.handlers = new List<SubscribeHandler>();
            this.waitStoreSyncObject = new object();
            // -2 for both iterations marks the engine as not yet published. WaitChanges and
            // CallChangeHandlers treat this as nothing to report.
            this.stateIteration = -2L;
            this.changesIteration = -2L;
            this.iteration = 1L;
            // The composition starts at iteration 1, matching the iteration counter, so the first
            // processing pass tries iteration 2.
            this.composition = new ConfigurationVersionComposition(this.iteration);
            this.variablePreprocessorRegistry = new ConfigurationVariablePreprocessorRegistry();
        }

        /// <summary>
        /// Метод регистрации приложения.
        /// </summary>
        /// <param name="applicationSettings">Параметры приложения. Если они были созданы, то возвращается существующий экземпляр приложения</param>
        /// <returns></returns>
        public static ConfigurationEngine Create(ApplicationSettings applicationSettings, string agentDiscoveryPath = null)
        {
            // Settings carrying a recorded error are rejected before any engine lookup.
            if (applicationSettings is null) throw new ArgumentNullException(nameof(applicationSettings));
            if (applicationSettings.Error != null) throw new ArgumentException("настройки приложения содержат ошибки", nameof(applicationSettings), applicationSettings.Error);
            // Fills the mount directory from agentDiscoveryPath only when it is unset, which
            // changes the caller's settings object.
            if (applicationSettings.MountBaseDirectory is null) applicationSettings.MountBaseDirectory = agentDiscoveryPath;
            // Returns the engine already registered for the same declaration path, name and
            // version when it was created with these settings. The same key with other settings
            // throws ApplicationException in the driver.
            return Driver.GetOrCreateInstance(applicationSettings);
        }

        /// <summary>
        /// Single driver shared by all engines. Its constructor starts the background processing
        /// thread, so engines are polled without any separate start call.
        /// </summary>
        private static readonly InternalDriver driver = new InternalDriver();

        /// <summary>
        /// Same checks as the other Create, but a settings conflict returns false with the master
        /// engine instead of throwing.
        /// </summary>
        public static bool Create(ApplicationSettings applicationSettings, string agentDiscoveryPath, out ConfigurationEngine configurationEngine)
        {
            if (applicationSettings is null) throw new ArgumentNullException(nameof(applicationSettings));
            if (applicationSettings.Error != null) throw new ArgumentException("настройки приложения содержат ошибки", nameof(applicationSettings), applicationSettings.Error);
            if (applicationSettings.MountBaseDirectory is null) applicationSettings.MountBaseDirectory = agentDiscoveryPath;
            return Driver.GetOrCreateInstance(applicationSettings, out configurationEngine);
        }

        /// <summary>
        /// Builds an engine from a declaration file in the application base directory and blocks
        /// until a usable last version exists, then records it as the stable version. It also
        /// returns true when cancellation ends the wait early; in that case no stable version is
        /// remembered.
        /// </summary>
        internal static bool StartDefaultConfigurationEngine(string declarationFileName, CancellationToken cancellationToken, out ConfigurationEngine configurationEngine)
        {
            try
            {
                if (string.IsNullOrEmpty(declarationFileName)) throw new ArgumentException("Не указан файл декларации", nameof(declarationFileName));
                var declarationFilePath = Path.Combine(AppContext.BaseDirectory, declarationFileName);
                var applicationSettings = ApplicationSettings.CreateFromDeclaration(declarationFilePath);
                configurationEngine = Create(applicationSettings);
                // Starting from the current state iteration means only a later publication ends
                // each wait.
                var rvStateIteration = configurationEngine.StateIteration;
                while (!cancellationToken.IsCancellationRequested)
                {
                    // A version is usable when it is global, or when it is local and its
                    // configuration sets Up.UseLocalVars to true.
                    if (!configurationEngine.TryGetLastVersion(out var last, out var _))
                    {
                        // Each wait lasts up to 10000 ms. A timeout only prints a progress line,
                        // and the loop tries again.
                        if (!configurationEngine.WaitChanges(ref rvStateIteration, 10000, cancellationToken))
                        {
                            Console.WriteLine("Ожидание получения централизованной конфигурации.");
                        }
                        continue;
                    }

                    configurationEngine.RememberStableVersion();
                    Console.WriteLine($"Движок конфигурирования инициирован. Версия: {last.Version}");
                    break;
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Pauses up to 5000 ms, less if cancelled, before reporting failure, so a caller
                // that retries in a loop does not spin.
                cancellationToken.WaitHandle.WaitOne(5000);
                configurationEngine = null;
                return false;
            }
        }

        /// <summary>
        /// Метод ожидания оставновки пула обработки конфигурации
        /// </summary>
        /// <param name="milliseconds"></param>
        /// <returns></returns>
        public static bool WaitStop(int milliseconds) => Driver.WaitStopProcessing(milliseconds);

        internal static InternalDriver Driver => driver;

        public Exception LastInitializeException => this.lastInitializeException;

        public Exception LastRegularException => this.lastRegularException;

        public IReadOnlyCollection<ConfigurationVersionInfo> Versions => this.composition;

        public ConfigurationVersionInfo LastVersion => this.composition.LastVersionInfo;

        /// <summary>
        /// -1 gives Incorrect. 1 gives Configured once a last version exists, otherwise
        /// Initialized. 0 gives Initial.
        /// </summary>
        public ConfigurationEngineStatus Status
        {
            get
            {
                if (this.initializeStatus == -1) return ConfigurationEngineStatus.Incorrect;
                else if (this.initializeStatus == 1) return (this.LastVersion is null ? ConfigurationEngineStatus.Initialized : ConfigurationEngineStatus.Configured);
                else return ConfigurationEngineStatus.Initial;
            }
        }

        /// <summary>
        /// Interlocked.Read keeps the 64-bit read atomic on 32-bit platforms, because the driver
        /// thread writes this value.
        /// </summary>
        public long StateIteration => Interlocked.Read(ref this.stateIteration);

        internal void RegisterVariablePreprocessor(string name, IConfigurationVariablePreprocessor preprocessor)
            => this.variablePreprocessorRegistry.Register(name, preprocessor);

        /// <summary>
        /// Runs on the driver thread each tick but does work only after waitTime has passed. It
        /// refreshes the context, loads the inventory if needed, refreshes it into a new
        /// composition, publishes the composition iteration and wakes waiters if that value moved.
        /// Example: with iteration 4 the pass tries 5; if the refresh reports a change, iteration
        /// becomes 5 and the composition is updated with 5.
        /// </summary>
        private void Processing()
        {
            var timeStamp = ConfigurationContext.Global.GetCurrentTime();
            if (this.waitTime > timeStamp) return;
            var rvIteration = this.iteration + 1L;
            // Snapshot compared at the end to decide whether waiters must be woken.
            var rvStateIteration = this.stateIteration;
            // Handlers whose target was collected are dropped before the pass, under the same lock
            // that is used to call them.
            lock (this.handlers) this.handlers.RemoveAll(h => h.IsExpired);
            try
            {
                this.applicationContext.Refresh(this.applicationSettings);
            }
            catch (Exception ex)
            {
                // On context failure the pass ends early with a 30-unit back-off. initializeStatus
                // and stateIteration keep their previous values on this path, and no waiter is
                // pulsed.
                this.lastInitializeException = ex;
                this.waitTime = timeStamp + 30;
                this.inventoryData = null;
                return;
            }

            try
            {
                // LoadIfNeed gets the current inventory and writes the new one, which may be the
                // same instance or null, straight into the field together with any load error. A
                // true result commits the tried iteration.
                if (ApplicationInventoryData.LoadIfNeed(this.applicationScope, this.applicationContext, this.variablePreprocessorRegistry, this.inventoryData, rvIteration, out this.inventoryData, out this.lastInitializeException)) this.iteration = rvIteration;
            }
            catch (Exception ex)
            {
                this.inventoryData = null;
                this.lastInitializeException = ex;
            }

            if (this.inventoryData is null)
            {
                // Without inventory the engine reports Incorrect and publishes -2, which also
                // makes WaitChanges reset its callers to -2.
                this.initializeStatus = -1;
                Interlocked.Exchange(ref this.stateIteration, -2L);
            }
            else
            {
                try
                {
                    // A true result means the inventory produced a new configuration, cnf, for the
                    // tried iteration.
                    if (this.inventoryData.Refresh(rvIteration, out var cnf, out this.lastRegularException))
                    {
                        this.iteration = rvIteration;
                        // Builder of the last version before the update, kept to detect whether
                        // the last version's builder changed.
                        var ppcnf = this.composition.LastVersionInfo?.Builder;
                        this.composition = this.composition.UpdateVersions(this.iteration, this.inventoryData.ChangeIteration, cnf);
                        var current = this.composition.LastVersionInfo.Builder;
                        // Only when the last builder changed is the old holder reset and the new
                        // one activated, with BuilderCounter + 2 passed as computed here.
                        if (current != ppcnf)
                        {
                            ppcnf?.ResetHolder();
                            current?.ActivateHolder(BuilderAdapter.BuilderCounter + 2);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.lastRegularException = ex;
                }

                // After a pass with inventory, the next pass waits 10000 units.
                this.waitTime = timeStamp + 10000;
                // Published even when the refresh reported no change, so a failed load followed by
                // a successful one lifts stateIteration from -2 back to the composition iteration.
                Interlocked.Exchange(ref this.stateIteration, this.composition.Iteration);
                this.initializeStatus = 1;
            }

            // Pulses only on a change so waiters are not woken for nothing; they also wake every
            // 30 ms by timeout.
            if (this.stateIteration != rvStateIteration)
            {
                lock (this.waitStoreSyncObject) Monitor.PulseAll(this.waitStoreSyncObject);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, queued by the driver each tick; the object parameter only
        /// matches WaitCallback. It calls every live handler once per new state iteration.
        /// </summary>
        private void CallChangeHandlers(object a)
        {
            // Nothing to do when the handlers already saw this state iteration.
            if (this.changesIteration == this.stateIteration) return;
            else if (Interlocked.Increment(ref this.callChangesExecutingCount) > 1) { Debug.WriteLine("Skip Call Change Handlers (last call in progress)"); return; }
            lock (this.handlers)
            {
                for (var i = 0; i < this.handlers.Count; i++)
                {
                    var handler = this.handlers[i];
                    if (handler.IsExpired) continue;
                    // A throwing handler is ignored so the remaining handlers still run.
                    try { handler.CallHandler(this); }
                    catch (Exception) { }
                }
            }

            // The state read here, after all handlers have returned, is what gets recorded as
            // seen.
            this.changesIteration = this.stateIteration;
            Interlocked.Exchange(ref this.callChangesExecutingCount, 0);
        }

        /// <summary>
        /// One entry per vital file: the text to write, which is the data's application scope, and
        /// the extension or store item to mark as confirmed afterwards. Exactly one of the two is
        /// set.
        /// </summary>
        private readonly struct VitalItem
        {
            public readonly string VitalFileText;
            public readonly RegisterExtensionData Extension;
            public readonly ConfigurationStoreItem StoreItem;

            public VitalItem(string vitalFileText, RegisterExtensionData extension, ConfigurationStoreItem storeItem)
            {
                this.VitalFileText = vitalFileText;
                this.Extension = extension;
                this.StoreItem = storeItem;
            }
        }

        /// <summary>
        /// Marks every extension and store item behind the used data as in use, then writes vital
        /// files for those that have a vital path. Files are written once confirmTime has passed or
        /// when some item has never been confirmed (LastVitalTime 0). The application vital file
        /// lists each path with its scope, one per line.
        /// </summary>
        private void ConfirmUseVersions(HashSet<ConfigurationData> usedData)
        {
            var inventoryData = this.inventoryData;
            var timeStamp = ConfigurationContext.Global.GetCurrentTime();
            // Keyed by vital path. The first data item that names a path wins and later ones are
            // skipped, so each file is written once per call.
            var vitals = new Dictionary<string, VitalItem>();
            if (inventoryData == null) return;
            var forceCount = 0;
            foreach (var data in usedData)
            {
                var extendedStore = data.ExtendedStore;
                if (extendedStore != null)
                {
                    foreach (var extension in extendedStore.LastExtensions)
                    {
                        // Usage is marked even for extensions without a vital path or whose path
                        // was already seen.
                        extension.MarkUsage();
                        var path = extension.VitalFilePath;
                        if (string.IsNullOrEmpty(path)) continue;
                        if (vitals.ContainsKey(path)) continue;
                        // An item never confirmed forces the writes on this call regardless of
                        // confirmTime.
                        if (extension.LastVitalTime == 0L) forceCount++;
                        var designator = new VitalItem(data.ApplicationScope.ToString(), extension, null);
                        vitals.Add(path, designator);
                    }
                }
                var storeItem = data.StoreItem;
                if (storeItem != null)
                {
                    storeItem.MarkUsage();
                    var path = storeItem.VitalFilePath;
                    // This continue moves on to the next data item, which skips nothing because
                    // the store item is the last thing checked per item.
                    if (string.IsNullOrEmpty(path)) continue;
                    if (vitals.ContainsKey(path)) continue;
                    if (storeItem.LastVitalTime == 0L) forceCount++;
                    var designator = new VitalItem(data.ApplicationScope.ToString(), null, storeItem);
                    vitals.Add(path, designator);
                }
            }
            // Example: with confirmTime 50000 and a current time of 40000, nothing is written
            // unless forceCount is above 0.
            if (this.confirmTime > timeStamp && forceCount == 0) return;
            try
            {
                // Each line reads [path , scope], and lines are joined by \n.
                var text = string.Join("\n", vitals.Select(i => $"[{i.Key} , {i.Value.VitalFileText}]"));
                File.WriteAllText(this.applicationContext.AppVitalFilePath, text);
                // confirmTime advances only when the summary write succeeds, so a failure leaves
                // it in place and the next tick tries again.
                this.confirmTime = timeStamp + 30000;
            }
            catch (Exception) { }
            // Individual vital files are written even if the summary write failed. Each item is
            // marked confirmed only after its own file was written.
            foreach (var ipair in vitals)
            {
                try
                {
                    var designator = ipair.Value;
                    File.WriteAllText(ipair.Key, designator.VitalFileText);
                    designator.Extension?.MarkVitalConfirmed();
                    designator.StoreItem?.MarkVitalConfirmed();
                }
                catch (Exception) { }
            }
        }

        private IReadOnlyCollection<ConfigurationVersionInfo> GetVersions() => this.composition;

        private ConfigurationVersionInfo GetLastVersion() => this.composition.LastVersionInfo;

        [Obsolete("Метод устарел", false)]
        public ConfigurationEngineStatus Initialize(CancellationToken cancellation)
        {
            // Polls every 30 ms until a processing pass sets initializeStatus, or until
            // cancellation.
            while (this.initializeStatus == 0 && !cancellation.IsCancellationRequested)
            {
                lock (this.waitStoreSyncObject) Monitor.Wait(this.waitStoreSyncObject, 30);
            }
            return Status;
        }

        [Obsolete("Метод невалиден", true)]
        public bool WaitChanges(int waitMilliseconds = int.MaxValue, CancellationToken cancellation = default)
        {
            // Returns true as soon as any published state iteration is above 0, without tracking
            // which iteration the caller has seen.
            var stopWatch = Stopwatch.StartNew();
            ApplicationInventoryData inventoryData;
            do
            {
                inventoryData = this.inventoryData;
                if (inventoryData != null && this.composition.Count > 0)
                {
                    var rvStateIteration = Interlocked.Read(ref this.stateIteration);
                    if (rvStateIteration > 0L)
                    {
                        return true;
                    }
                }
                lock (this.waitStoreSyncObject) Monitor.Wait(this.waitStoreSyncObject, 30);
            } while (stopWatch.ElapsedMilliseconds < waitMilliseconds && !this.cancellationToken.IsCancellationRequested && !cancellation.IsCancellationRequested);
            return false;
        }

        /// <summary>
        /// Blocks until the published state iteration is above compareIteration, then stores it
        /// there and returns true. It returns false on timeout or when either token is cancelled.
        /// Example: a caller holding 5 returns once Processing publishes 7 and then holds 7, so its
        /// next call waits for a value above 7.
        /// </summary>
        public bool WaitChanges(ref long compareIteration, int waitMilliseconds = int.MaxValue, CancellationToken cancellation = default)
        {
            var stopWatch = Stopwatch.StartNew();
            ApplicationInventoryData inventoryData;
            do
            {
                inventoryData = this.inventoryData;
                // While there is no inventory or no version, compareIteration is forced to -2, so
                // any later publication is reported as new.
                if (inventoryData == null || this.composition.Count == 0)
                {
                    compareIteration = -2L;
                }
                else
                {
                    var rvStateIteration = Interlocked.Read(ref this.stateIteration);
                    if (rvStateIteration > compareIteration)
                    {
                        compareIteration = rvStateIteration;
                        return true;
                    }
                }
                // Woken by the PulseAll in Processing, or after 30 ms at most.
                lock (this.waitStoreSyncObject) Monitor.Wait(this.waitStoreSyncObject, 30);
            } while (stopWatch.ElapsedMilliseconds < waitMilliseconds && !this.cancellationToken.IsCancellationRequested && !cancellation.IsCancellationRequested);
            return false;
        }

        /// <summary>
        /// Returns false when no version exists. A global version is accepted as is. A local
        /// version is accepted only when the StarterConfig built from it reads Up.UseLocalVars as
        /// "true", ignoring case.
        /// </summary>
        public bool TryGetLastVersion(out ConfigurationVersionInfo configurationVersionInfo, out bool isGlobal)
        {
            configurationVersionInfo = GetLastVersion();
            if (configurationVersionInfo is null)
            {
                isGlobal = false;
                return false;
            }
            else if (configurationVersionInfo.SourceType == ConfigurationSourceType.Global)
            {
                isGlobal = true;
                return true;
            }
            else
            {
                isGlobal = false;
                // A failed StarterConfig build counts as not accepted.
                return ConfigurationDeclaration.TryTake<StarterConfig>(configurationVersionInfo, out var starterConfig, out var _) && string.Equals(starterConfig.UseLocalVars, "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Built through TryTake by its ConfigurationBuilder constructor. The variable defaults to
        /// an empty string when it is missing.
        /// </summary>
        private sealed class StarterConfig : ConfigurationDeclaration
        {
            public StarterConfig(ConfigurationBuilder builder) : base(builder)
            {
                this.UseLocalVars = builder.GetApplicationConfiguration().GetVariable("Up.UseLocalVars").GetValueOrDefault(string.Empty).Value;
            }
            
            public string UseLocalVars { get; }
        }

        /// <summary>
        /// GetLastVersion() must not be null here, so call this only after a last version exists,
        /// as StartDefaultConfigurationEngine does.
        /// </summary>
        public void RememberStableVersion() => this.stableVersionToken = GetLastVersion().Version;

        /// <summary>
        /// True when the current last version has no record of the remembered stable version in its
        /// history.
        /// </summary>
        public bool CompatibilityBroken() => !GetLastVersion().HasHistory(this.stableVersionToken);

        /// <summary>
        /// Handlers are compared by method and target, so subscribing the same method on the same
        /// object twice has no effect.
        /// </summary>
        public void SubscribeChanges(Action<ConfigurationEngine> handler)
        {
            lock (this.handlers)
            {
                var subscribeHandler = new SubscribeHandler(handler);
                if (handlers.Contains(subscribeHandler)) return;
                this.handlers.Add(subscribeHandler);
            }
        }

        public void UnsubscribeChanges(Action<ConfigurationEngine> handler)
        {
            lock (this.handlers)
            {
                // A new wrapper is built only for comparison; Remove finds the stored wrapper
                // through SubscribeHandler equality.
                var subscribeHandler = new SubscribeHandler(handler);
                this.handlers.Remove(subscribeHandler);
            }
        }

        /// <summary>
        /// Base for the typed adapters. Every instance takes a number from one counter shared by
        /// all T, so Id values are unique across all configuration types.
        /// </summary>
        internal abstract class BuilderAdapter
        {
            private static int builderCounter;

            private readonly int id;

            protected BuilderAdapter()
            {
                // Interlocked, so adapters created on different threads never share an Id.
                this.id = Interlocked.Increment(ref builderCounter);
            }

            public int Id => this.id;
            public static int BuilderCounter => BuilderAdapter.builderCounter;
        }

        /// <summary>
        /// Registry and wrapper for the factories of one configuration type T. There is one default
        /// adapter for the constructor path and an array of adapters for factory methods, matched
        /// by MethodInfo.
        /// </summary>
        private sealed class BuilderAdapter<T> : BuilderAdapter where T : ConfigurationDeclaration
        {
            private static volatile BuilderAdapter<T> defaultBuilder;
            private static readonly object SyncObject = new object();
            /// <summary>
            /// Read without a lock. A writer assigns a larger array only after copying the old
            /// entries into it and filling the new slot.
            /// </summary>
            private static volatile BuilderAdapter<T>[] builders = Array.Empty<BuilderAdapter<T>>();

            private readonly MethodInfo buildMethod;
            private readonly ConfigurationBuildHandler<T> builder;

            private BuilderAdapter(MethodInfo buildMethod, ConfigurationBuildHandler<T> builder)
            {
                this.buildMethod = buildMethod ?? throw new ArgumentNullException(nameof(buildMethod));
                this.builder = builder ?? throw new ArgumentNullException(nameof(builder));
            }

            /// <summary>
            /// Used when T has only a constructor taking a ConfigurationBuilder; Activator selects
            /// that constructor by the argument.
            /// </summary>
            private static T ConstructorFactory(ConfigurationBuilder configurationBuilder) => (T)Activator.CreateInstance(typeof(T), configurationBuilder);

            /// <summary>
            /// Finds or creates the adapter for a factory. A null factory reuses the default
            /// adapter if one exists. A given factory must be static and declared in T. Otherwise a
            /// static method named Builder that takes a ConfigurationBuilder and returns T is
            /// searched for, and if none exists, a constructor taking a ConfigurationBuilder gives
            /// the default adapter. Returns false only when none of these applies.
            /// </summary>
            public static bool TryLookupBuilder(ConfigurationBuildHandler<T> builder, out BuilderAdapter<T> adapter)
            {
                if (builder is null)
                {
                    if (defaultBuilder != null)
                    {
                        adapter = defaultBuilder;
                        return true;
                    }
                }

                MethodInfo methodInfo = null;
                if (builder != null)
                {
                    // The adapter is cached by MethodInfo and keeps no target, so only static
                    // factories fit.
                    if (!builder.Method.IsStatic)
                    {
                        throw new ArgumentException($"Фабрика [{builder.Method}] должна быть статическим методом", nameof(builder));
                    }
                    if (builder.Method.DeclaringType != typeof(T))
                    {
                        throw new ArgumentException($"Фабрика [{builder.Method}] должна быть статическим методом в конструируемом типе: [{typeof(T)}]", nameof(builder));
                    }
                    methodInfo = builder.GetMethodInfo();
                }

                if (methodInfo == null)
                {
                    var methodInfos = typeof(T).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                    // If several methods match, the last one enumerated is used.
                    foreach (var mi in methodInfos)
                    {
                        if (mi.ReturnType != typeof(T)) continue;
                        var parameters = mi.GetParameters();
                        if (parameters.Length != 1) continue;
                        if (parameters[0].ParameterType != typeof(ConfigurationBuilder)) continue;
                        if (mi.IsStatic && mi.Name == "Builder")
                        {
                            methodInfo = mi;
                        }
                    }
                    if (methodInfo != null)
                    {
                        builder = methodInfo.CreateDelegate(typeof(ConfigurationBuildHandler<T>)) as ConfigurationBuildHandler<T>;
                    }
                }

                // GetConstructor with a type array looks only at public instance constructors.
                if (methodInfo == null && typeof(T).GetConstructor(new[] { typeof(ConfigurationBuilder) }) != null)
                {
                    builder = ConstructorFactory;
                    methodInfo = builder.Method;
                    if (defaultBuilder != null)
                    {
                        adapter = defaultBuilder;
                        return true;
                    }
                    // Checked again under the lock, so the default adapter is created at most once
                    // even when threads race here.
                    lock (SyncObject)
                    {
                        if (defaultBuilder != null)
                        {
                            adapter = defaultBuilder;
                            return true;
                        }
                        adapter = defaultBuilder = new BuilderAdapter<T>(methodInfo, builder);
                        return true;
                    }
                }
                else if (methodInfo != null)
                {
                    // Lock-free first pass. Null slots are skipped because the array may have
                    // unused capacity.
                    for (var i = 0; i < builders.Length; i++)
                    {
                        var builderAdapter = builders[i];
                        if (builderAdapter is null) continue;
                        if (builderAdapter.buildMethod == methodInfo)
                        {
                            adapter = builderAdapter;
                            return true;
                        }
                    }
                    lock (SyncObject)
                    {
                        // Under the lock, slots fill from the front, so the first null slot ends
                        // the search and is where a new adapter goes.
                        int i = 0;
                        for (; i < builders.Length; i++)
                        {
                            var builderAdapter = builders[i];
                            if (builderAdapter is null) break;
                            if (builderAdapter.buildMethod == methodInfo)
                            {
                                adapter = builderAdapter;
                                return true;
                            }
                        }
                        adapter = new BuilderAdapter<T>(methodInfo, builder);
                        if (i < builders.Length)
                        {
                            builders[i] = adapter;
                            return true;
                        }
                        // Grows by two. From an empty array, the first adapter goes to slot 0 of a
                        // length-2 array, the second fills slot 1, and the third causes a copy
                        // into a length-4 array.
                        var tmp = new BuilderAdapter<T>[builders.Length + 2];
                        Array.Copy(builders, tmp, builders.Length);
                        tmp[i] = adapter;
                        builders = tmp;
                        return true;
                    }
                }
                adapter = null;
                return false;
            }

            /// <summary>
            /// Builds through the configuration builder, keyed by this adapter's Id. An exception
            /// from the factory is returned rather than thrown, but a null builder argument still
            /// throws.
            /// </summary>
            public bool TryBuild(ConfigurationBuilder configurationBuilder, out T instance, out Exception exception)
            {
                if (configurationBuilder is null) throw new ArgumentNullException(nameof(configurationBuilder));
                try
                {
                    instance = configurationBuilder.GetOrBuild(Id, this.builder);
                    Debug.Assert(!(instance is null));
                    exception = null;
                    return true;
                }
                catch (Exception ex)
                {
                    instance = default;
                    exception = ex;
                    return false;
                }
            }
        }

        /// <summary>
        /// Per-process dump of the configuration versions in use, kept in the storage directory's
        /// proc folder. The file is rewritten when its timestamp differs from the one this instance
        /// last wrote or when it is older than DumpInterval. It is deleted on Dispose.
        /// </summary>
        internal sealed class ProcessConfigurationVersionInfoFile : IDisposable
        {
            private static readonly string Extension = "cfgDump.xml";
            private static readonly TimeSpan Ttl = TimeSpan.FromMinutes(1d);// В минутах время жизни дампа ресурсов
            private static readonly TimeSpan DumpInterval = TimeSpan.FromMinutes(1d);// В минутах. Время между записями дампа, если не было изменений
            private static readonly TimeSpan RemoveUnusageFilesInterval = TimeSpan.FromSeconds(30d);
            private static DateTime NextCheckUnusageFilesDateTime = DateTime.UtcNow;
            /// <summary>
            /// Base point for file names, in the same units that TimePrecision division produces.
            /// </summary>
            private static readonly long StartFileTime = DateTime.Parse("2023-01-01T00:00:00.00000000Z").ToFileTimeUtc() / 1000000000L;
            /// <summary>
            /// File times count 100 ns ticks, so dividing by this value gives units of 100 seconds.
            /// </summary>
            private const int TimePrecision = 1000000000;
            private readonly string path;
            private readonly ApplicationContext applicationContext;
            private DateTime lastWriteTime;

            public ProcessConfigurationVersionInfoFile(string path, ApplicationContext appContext)
            {
                this.path = path;
                this.applicationContext = appContext;
            }

            /// <summary>
            /// Example: after a write at time t, a call at t + 30 s finds the timestamp unchanged
            /// and returns, while a call at t + 61 s exceeds DumpInterval and rewrites. A timestamp
            /// changed by another writer also triggers a rewrite.
            /// </summary>
            public void Write(IReadOnlyCollection<ConfigurationVersionInfo> versionInfos, ConfigurationVersionInfo last)
            {
                var curDateTime = DateTime.UtcNow;
                var fileTime = File.GetLastWriteTimeUtc(this.path);
                var needWrite = fileTime != this.lastWriteTime;
                needWrite = needWrite || (curDateTime - fileTime) > DumpInterval;
                if (!needWrite) return;
                try
                {
                    using var stream = File.Open(this.path, FileMode.Create);
                    using var symbolTable = new DiagnosticWriter(stream);
                    symbolTable.WriteDiagnostic(versionInfos, last, applicationContext);
                }
                catch (Exception ex)
                {
                    // The error text goes to a side file next to the dump, and lastWriteTime is
                    // left as it was.
                    File.WriteAllText(this.path + "_Error", ex.Message + "\n" + ex.StackTrace);
                    return;
                }
                // The timestamp is read back from the file rather than taken from curDateTime, so
                // the next comparison in Write uses what the file system reports.
                this.lastWriteTime = File.GetLastWriteTimeUtc(this.path);
            }

            /// <summary>
            /// Resetting lastWriteTime makes the next Write on this instance rewrite the file.
            /// </summary>
            public void Dispose()
            {
                if (File.Exists(this.path))
                {
                    File.Delete(this.path);
                }
                this.lastWriteTime = DateTime.MinValue;
            }

            /// <summary>
            /// The name is the process id plus the inventory time in hex, counted in 100-second
            /// units from StartFileTime. For process 1234 and an offset of 255 units it is
            /// 1234_ff.cfgDump.xml.
            /// </summary>
            public static string GetCurrentFileName(DateTime inventoryTime)
            {
                var processId = Process.GetCurrentProcess().Id;
                var fileTime = inventoryTime.ToFileTimeUtc() / TimePrecision;
                var offsetFileTime = fileTime - StartFileTime;
                var hexFileTime = offsetFileTime.ToString("x");
                return $"{processId}_{hexFileTime}.{Extension}";
            }

            /// <summary>
            /// Runs at most every 30 seconds, a schedule shared by all callers because it is
            /// static. It deletes every dump in rootDir, from any process, whose last write is at
            /// least Ttl old.
            /// </summary>
            public static void RemoveUnusageFiles(string rootDir)
            {
                if (NextCheckUnusageFilesDateTime > DateTime.UtcNow) return;
                var previousFiles = Directory.GetFiles(rootDir, "*." + ProcessConfigurationVersionInfoFile.Extension);
                foreach (var previousFile in previousFiles)
                {
                    var fileTime = File.GetLastWriteTimeUtc(previousFile);
                    if (fileTime + ProcessConfigurationVersionInfoFile.Ttl <= DateTime.UtcNow)
                    {
                        FileSystemUtilities.DeleteFileSilently(previousFile);
                    }
                }
                ProcessConfigurationVersionInfoFile.NextCheckUnusageFilesDateTime = DateTime.UtcNow + RemoveUnusageFilesInterval;
            }

            /// <summary>
            /// Combines the hash of last with each version's hash as result * 397 ^ hash, in
            /// enumeration order.
            /// </summary>
            private static int GetHashCode(IReadOnlyCollection<ConfigurationVersionInfo> versionInfos, ConfigurationVersionInfo last)
            {
                var result = GetHashCode(last);
                foreach (var versionInfo in versionInfos)
                {
                    result = result * 397 ^ GetHashCode(versionInfo);
                }
                return result;
            }

            private static int GetHashCode(ConfigurationVersionInfo versionInfo)
            {
                // A null version contributes 0.
                if (versionInfo is null)
                {
                    return 0;
                }
                var result = 0;
                result = result * 397 ^ versionInfo.SourceType.GetHashCode();
                result = result * 397 ^ versionInfo.ExtensionsId.GetHashCode();
                result = result * 397 ^ versionInfo.Zit.GetHashCode();
                result = result * 397 ^ versionInfo.StoreItem.VitalFilePath.GetHashCode();
                return result;
            }
        }

        /// <summary>
        /// Owns all engines, the shared background thread and the builders handed out by
        /// TakeConfiguration, whose data and versions it reports each tick.
        /// </summary>
        internal sealed class InternalDriver
        {
            private readonly object syncObject;
            private readonly CancellationTokenSource cancellationSource;
            private readonly ConcurrentDictionary<ApplicationKey, ConfigurationEngine> engines;
            /// <summary>
            /// Builders that produced a configuration object, keyed by BuilderId and kept until the
            /// builder reports it is no longer alive.
            /// </summary>
            private readonly ConcurrentDictionary<long, ConfigurationBuilder> aliveBuilders;
            private readonly Thread processingThread;
            private int engineCounter;

            public InternalDriver()
            {
                this.cancellationSource = new CancellationTokenSource();
                this.syncObject = new object();
                this.engines = new ConcurrentDictionary<ApplicationKey, ConfigurationEngine>();
                this.aliveBuilders = new ConcurrentDictionary<long, ConfigurationBuilder>();
                // A background thread, so it does not keep the process running.
                this.processingThread = new Thread(this.Processing) { IsBackground = true, Name = this.GetType().FullName };
                this.processingThread.Start();
            }

            public bool IsAliveProcessing => this.processingThread.IsAlive;

            /// <summary>
            /// First engine registered. Its context supplies the storage directory for dumps, and
            /// it answers the master-level queries.
            /// </summary>
            private ConfigurationEngine masterEngine;
            private ProcessConfigurationVersionInfoFile versionInfoFile;

            /// <summary>
            /// Функция рассылают сведения об актуальности конфигурации и отдельных ресурсах, а также сведения об использовании
            /// </summary>
            private void Processing()
            {
                // Each second: process every engine on this thread, queue the change handlers,
                // gather data and versions from live builders, drop dead builders, confirm use of
                // the gathered data for every engine and dump the versions. An exception ends only
                // the current tick. The loop stops when the token is cancelled.
                var cancellationToken = this.cancellationSource.Token;
                var deadBuilders = new List<ConfigurationBuilder>();
                var tmp_configurationData = new HashSet<ConfigurationData>();
                var configurationsVersionInfos = new HashSet<ConfigurationVersionInfo>();
                var usedData = new HashSet<ConfigurationData>();
                while (true)
                {
                    try
                    {
                        // WaitOne returns true only when cancellation is signalled; otherwise it
                        // returns after 1000 ms.
                        if (cancellationToken.WaitHandle.WaitOne(1000)) break;
                        foreach (var engine in this.engines.Values) engine.Processing();
                        // Handlers run off this thread so a slow handler does not delay the next
                        // tick; CallChangeHandlers skips overlapping calls itself.
                        foreach (var engine in this.engines.Values) ThreadPool.QueueUserWorkItem(engine.CallChangeHandlers);
                        {
                            tmp_configurationData.Clear();
                            configurationsVersionInfos.Clear();
                            foreach (var ipair in this.aliveBuilders)
                            {
                                var builder = ipair.Value;
                                if (builder.IsAlive)
                                {
                                    var configurationData = builder.RelatedData;
                                    var configurationVersion = builder.Version;
                                    if (configurationData != null) tmp_configurationData.Add(configurationData);
                                    if (configurationVersion != null) configurationsVersionInfos.Add(configurationVersion);
                                }
                                else deadBuilders.Add(builder);
                            }
                            foreach (var builder in deadBuilders)
                            {
                                // A dead builder is checked again before removal, and one seen
                                // alive after removal is put back.
                                if (builder.IsAlive) continue;
                                ((IDictionary<long, ConfigurationBuilder>)this.aliveBuilders).Remove(builder.BuilderId);
                                if (builder.IsAlive) this.aliveBuilders.TryAdd(builder.BuilderId, builder);
                            }
                            deadBuilders.Clear();
                            // usedData keeps its instance and is refilled only when the set of
                            // data has changed.
                            if (!tmp_configurationData.SetEquals(usedData))
                            {
                                usedData.Clear();
                                foreach (var data in tmp_configurationData) { usedData.Add(data); }
                            }
                            // Every engine gets the same set, including data reached through other
                            // engines; an engine without inventory writes nothing.
                            foreach (var engine in this.engines.Values)
                            {
                                engine.ConfirmUseVersions(usedData);
                            }
                            //Записывает информацию по используемым ConfigurationVersionInfo текущего процесса в каталог proc
                            WriteConfigurationVersionInfos(configurationsVersionInfos);
                        }
                    }
                    catch { }
                }

                // Reached only after cancellation ends the loop; it deletes this process's dump
                // file.
                this.versionInfoFile.Dispose();
            }

            /// <summary>
            /// Returns the engine for the settings' key, creating it and running plugin
            /// initialization once under the lock. A matching key is not enough: the stored engine
            /// must have been created with these settings, compared with !=, or
            /// ApplicationException is thrown. The first engine returned becomes the master.
            /// </summary>
            public ConfigurationEngine GetOrCreateInstance(ApplicationSettings applicationSettings)
            {
                lock (driver.syncObject)
                {
                    // Lowercasing inside ApplicationKey makes declaration paths that differ only
                    // in case share one engine.
                    var key = new ApplicationKey(applicationSettings.DeclarationFile.FullName, applicationSettings.Name, applicationSettings.Version);
                    var engine = driver.engines.GetOrAdd(
                        key,
                        _ =>
                        {
                            var counter = Interlocked.Increment(ref this.engineCounter);
                            // Each engine gets the next counter value and the driver's token,
                            // which also ends its waits.
                            var result = new ConfigurationEngine(applicationSettings, counter, this.cancellationSource.Token);
                            ConfigurationEnginePlugins.Initialize(result);
                            return result;
                        });
                    if (engine.applicationSettings != applicationSettings) throw new ApplicationException($"Приложение с именем: [{applicationSettings.Name}] уже ранее зарегистрировано");
                    if (this.masterEngine is null) this.masterEngine = engine;
                    return engine;
                }
            }

            /// <summary>
            /// Same lookup, but a conflict returns false and puts the master engine in the out
            /// parameter, which may belong to another application.
            /// </summary>
            public bool GetOrCreateInstance(ApplicationSettings applicationSettings, out ConfigurationEngine configurationEngine)
            {
                lock (driver.syncObject)
                {
                    var key = new ApplicationKey(applicationSettings.DeclarationFile.FullName, applicationSettings.Name, applicationSettings.Version);
                    var engine = driver.engines.GetOrAdd(
                        key,
                        _ =>
                        {
                            var counter = Interlocked.Increment(ref this.engineCounter);
                            var result = new ConfigurationEngine(applicationSettings, counter, this.cancellationSource.Token);
                            ConfigurationEnginePlugins.Initialize(result);
                            return result;
                        });
                    if (engine.applicationSettings != applicationSettings)
                    {
                        configurationEngine = this.masterEngine;
                        return false;
                    }
                    if (this.masterEngine is null) this.masterEngine = engine;
                    // On success this overload returns the engine registered for the given
                    // settings.
                    configurationEngine = engine;
                    return true;
                }
            }

            /// <summary>
            /// True when the thread has ended or ends within the given time. If Join throws, the
            /// current liveness is returned instead.
            /// </summary>
            public bool WaitStopProcessing(int milliseconds)
            {
                try
                {
                    return !this.processingThread.IsAlive || this.processingThread.Join(milliseconds);
                }
                catch
                {
                    return !this.processingThread.IsAlive;
                }
            }

            /// <summary>
            /// Builds T from the version's builder using the adapter found for the factory; a null
            /// version uses ConfigurationVersionInfo.Undefined. Throws when no factory is found or
            /// when the build fails or gives null. On success the builder is registered as alive so
            /// the driver tracks its data.
            /// </summary>
            public T TakeConfiguration<T>(ConfigurationVersionInfo versionInfo, ConfigurationBuildHandler<T> builder = null) where T : ConfigurationDeclaration
            {
                if (!BuilderAdapter<T>.TryLookupBuilder(builder, out var builderAdapter)) throw new InvalidOperationException($"Не удалось построить тип: [{typeof(T)}], т.к. не зарегистрирована фабрика и не удалось ее обнаружить автоматически.");
                if (versionInfo is null) versionInfo = ConfigurationVersionInfo.Undefined;
                var configurationBuilder = versionInfo.Builder;
                if (builderAdapter.TryBuild(configurationBuilder, out var data, out var exception) && !(data is null))
                {
                    // TryAdd leaves a builder already tracked under the same id in place.
                    this.aliveBuilders.TryAdd(configurationBuilder.BuilderId, configurationBuilder);
                    return data;
                }
                else throw new InvalidOperationException($"Не удалось построить тип: [{typeof(T)}]. Фабрика вернула пустой результат.", exception);
            }

            /// <summary>
            /// Same flow as TakeConfiguration, but lookup and build failures come back as false
            /// with an exception; a build error becomes the inner exception.
            /// </summary>
            public bool TryTakeConfiguration<T>(ConfigurationVersionInfo versionInfo, out T instance, out Exception exception, ConfigurationBuildHandler<T> builder = null) where T : ConfigurationDeclaration
            {
                if (versionInfo is null) versionInfo = ConfigurationVersionInfo.Undefined;
                if (!BuilderAdapter<T>.TryLookupBuilder(builder, out var builderAdapter))
                {
                    instance = default;
                    exception = new InvalidOperationException($"Не удалось найти конструктор по умолчанию для построения конфигурации с типом: [{typeof(T)}]");
                    return false;
                }
                var configurationBuilder = versionInfo.Builder;
                if (builderAdapter.TryBuild(configurationBuilder, out instance, out exception) && !(instance is null))
                {
                    this.aliveBuilders.TryAdd(configurationBuilder.BuilderId, configurationBuilder);
                    return true;
                }
                else
                {
                    instance = default;
                    exception = new InvalidOperationException($"Не удалось построить конфигурации с типом: [{typeof(T)}]", exception);
                    return false;
                }
            }

            /// <summary>
            /// Empty when no engine has been registered yet.
            /// </summary>
            public IReadOnlyCollection<ConfigurationVersionInfo> GetMasterApplicationVersions()
            {
                return this.masterEngine?.GetVersions() ?? Array.Empty<ConfigurationVersionInfo>();
            }

            public ConfigurationVersionInfo GetMasterApplicationLastVersion()
            {
                // null when no master exists.
                return this.masterEngine?.GetLastVersion();
            }

            public bool IsInitialized()
            {
                return !(this.masterEngine is null);
            }

            /// <summary>
            /// Needs a master engine with a remembered stable version.
            /// </summary>
            public bool CompatibilityBroken() => this.masterEngine.CompatibilityBroken();

            /// <summary>
            /// Writes the dump under the master's storage directory. It ensures the proc folder
            /// exists, prunes old dumps, creates the dump object once, picks the greatest last
            /// local or global version across engines and writes it with the versions in use.
            /// </summary>
            private void WriteConfigurationVersionInfos(IReadOnlyCollection<ConfigurationVersionInfo> versionInfos)
            {
                if (this.masterEngine is null) return;
                var appContext = this.masterEngine.applicationContext;
                // Without an existing storage directory nothing is written this tick.
                if (!appContext.StorageDirectoryInfo.Exists)
                {
                    return;
                }
                var rootDir = Path.Combine(appContext.StorageDirectoryInfo.FullName, "proc");
                if (!Directory.Exists(rootDir))
                {
                    Directory.CreateDirectory(rootDir);
                }
                ProcessConfigurationVersionInfoFile.RemoveUnusageFiles(rootDir);
                // The file name is fixed from the inventory time when the dump object is first
                // created. If that fails, the next tick tries again.
                if (this.versionInfoFile is null)
                {
                    try
                    {
                        var invenoryContext = appContext.InventoryContext;
                        var fileName = ProcessConfigurationVersionInfoFile.GetCurrentFileName(invenoryContext.InventoryTime);
                        var versionInfoFileName = Path.Combine(rootDir, fileName);
                        this.versionInfoFile = new ProcessConfigurationVersionInfoFile(versionInfoFileName, appContext);
                    }
                    catch { return; }
                }
                ConfigurationVersionInfo last = null;
                // Each engine's last local version and then its last global version are compared
                // with the running pick through the version type's < operator. A null pick takes
                // the candidate directly.
                foreach (var engine in this.engines.Values)
                {
                    var composition = engine.composition;
                    if (last is null)
                    {
                        last = composition.LastLocalVersionInfo;
                    }
                    else if (last < composition.LastLocalVersionInfo)
                    {
                        last = composition.LastLocalVersionInfo;
                    }
                    if (last is null)
                    {
                        last = composition.LastGlobalVersionInfo;
                    }
                    else if (last < composition.LastGlobalVersionInfo)
                    {
                        last = composition.LastGlobalVersionInfo;
                    }
                }
                // Write errors are ignored here.
                try
                {
                    this.versionInfoFile.Write(versionInfos, last);
                }
                catch { }
            }

            /// <summary>
            /// Key for one engine registration.
            /// </summary>
            private readonly struct ApplicationKey : IEquatable<ApplicationKey>
            {
                private readonly string declarationFullPath;
                private readonly string applicationName;
                private readonly string applicationVersion;

                public ApplicationKey(string declarationFullPath, string applicationName, string applicationVersion)
                {
                    // Lowercased so paths differing only in case map to one key; name and version
                    // stay case-sensitive.
                    this.declarationFullPath = declarationFullPath.ToLower();
                    this.applicationName = applicationName;
                    this.applicationVersion = applicationVersion;
                }

                public static bool operator ==(ApplicationKey left, ApplicationKey right) => left.Equals(right);
                public static bool operator !=(ApplicationKey left, ApplicationKey right) => !left.Equals(right);

                public bool Equals(ApplicationKey other) => string.Equals(this.declarationFullPath, other.declarationFullPath, StringComparison.Ordinal) && string.Equals(this.applicationName, other.applicationName, StringComparison.Ordinal) && string.Equals(this.applicationVersion, other.applicationVersion, StringComparison.Ordinal);
                public override bool Equals(object obj) => obj is ApplicationKey other && this.Equals(other);

                public override int GetHashCode()
                {
                    // Combines hashes as hash * 397 ^ next, with 0 for a null part, so equal keys
                    // give equal hashes.
                    int hashCode = this.declarationFullPath is null ? 0 : this.declarationFullPath.GetHashCode();
                    hashCode = hashCode * 397 ^ (this.applicationName is null ? 0 : this.applicationName.GetHashCode());
                    hashCode = hashCode * 397 ^ (this.applicationVersion is null ? 0 : this.applicationVersion.GetHashCode());
                    return hashCode;
                }
            }

        }

        /// <summary>
        /// Wraps a subscription. A static handler is stored directly. An instance handler keeps
        /// only a weak reference to its target plus the method, so subscribing does not keep the
        /// target alive, and the handler expires once the target is collected.
        /// </summary>
        private sealed class SubscribeHandler : IEquatable<SubscribeHandler>
        {
            private readonly MethodInfo methodInfo;
            private readonly WeakReference<object> reference;
            private readonly Action<ConfigurationEngine> handler;

            public SubscribeHandler(Action<ConfigurationEngine> handler)
            {
                if (handler is null) throw new ArgumentNullException(nameof(handler));
                this.methodInfo = handler.GetMethodInfo();
                var target = handler.Target;
                if (target is null) this.handler = handler;
                else
                {
                    // The stored delegate is Invoke, which rebuilds the real delegate from the
                    // method and the live target on every call.
                    this.handler = Invoke;
                    this.reference = new WeakReference<object>(target);
                }
            }

            private static bool Equals(SubscribeHandler left, SubscribeHandler right)
            {
                if (ReferenceEquals(left, right)) return true;
                if (left is null || right is null) return false;
                if (!Equals(left.methodInfo, right.methodInfo)) return false;
                // Two static handlers both hold a null reference, so they compare equal here once
                // their methods match.
                if (ReferenceEquals(left.reference, right.reference)) return true;
                left.reference.TryGetTarget(out var leftTarget);
                right.reference.TryGetTarget(out var rightTarget);
                // Otherwise the handlers are equal when both weak references lead to the same
                // object.
                return leftTarget == rightTarget;
            }

            public static bool operator ==(SubscribeHandler left, SubscribeHandler right) => Equals(left, right);
            public static bool operator !=(SubscribeHandler left, SubscribeHandler right) => !Equals(left, right);
            /// <summary>
            /// Static handlers never expire.
            /// </summary>
            public bool IsExpired => !(this.reference is null) && !this.reference.TryGetTarget(out var _);

            private void Invoke(ConfigurationEngine engine)
            {
                // If the target was collected between the IsExpired check and this call, nothing
                // is called.
                if (this.reference is null || !this.reference.TryGetTarget(out var target)) return;
                var handler = (Action<ConfigurationEngine>)this.methodInfo.CreateDelegate(typeof(Action<ConfigurationEngine>), target);
                handler(engine);
            }

            public bool Equals(SubscribeHandler other) => Equals(this, other);
            public override bool Equals(object obj) => ReferenceEquals(this, obj) || (!(obj is null) && obj is SubscribeHandler other && Equals(this, other));
            /// <summary>
            /// The hash uses only the method, which fits equality because equal handlers always
            /// have equal methods.
            /// </summary>
            public override int GetHashCode() => this.methodInfo.GetHashCode();
            /// <summary>
            /// Runs the stored delegate on the caller's thread. Exceptions reach the caller, and
            /// CallChangeHandlers ignores them.
            /// </summary>
            public void CallHandler(ConfigurationEngine configurationEngine)
            {
                if (configurationEngine is null) throw new ArgumentNullException(nameof(configurationEngine));
                this.handler(configurationEngine);
            }
        }
    }
}
