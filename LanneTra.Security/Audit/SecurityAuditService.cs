/*
 * Process-wide audit service whose single static instance registers a security log with two event
 * controllers, sets up a default integration, builder and metrics, and starts a background thread.
 * CreateEntry checks its input, shortens long event names and lets the event builder add
 * parameters. It then asks ShouldWrite whether the configuration enables data for the source,
 * event type and event. Any level that is missing or not enabled is recorded in shared metadata
 * maps with a last-seen time. About once a minute the background thread reapplies log paths,
 * refreshes configuration storage from the integration, sends due metadata through the integration
 * or the log, and drops stale event entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using LanneTra.LogFormatter;
using LanneTra.Profiling;
using LanneTra.Security.Audit.Integration;
using LanneTra.Security.Audit.Internal;
using Stopwatch = System.Diagnostics.Stopwatch;

namespace LanneTra.Security.Audit;

public sealed class SecurityAuditService
{
    /// <summary>
    /// Monotonic clock for every time in this class; LastOccurrence and LastSend hold its whole
    /// elapsed seconds.
    /// </summary>
    private static readonly Stopwatch Time = Stopwatch.StartNew();

    /// <summary>
    /// Static, so metadata from all callers collects in one place for the background thread to
    /// flush.
    /// </summary>
    private static readonly MetadataCollections MetadataCollections = new ();

    private readonly IProfilingLogController logController;
    private readonly CancellationTokenSource cancellationTokenSource;
    private readonly SecurityAuditConfiguration configuration;
    private readonly SecurityAuditEventBuilderInternal eventBuilder;
    private readonly SecurityAuditIntegrationInternal integration;
    private readonly ISecurityAuditMetrics metrics;

    /// <summary>
    /// Last raw path list applied, kept so an unchanged list is not applied again.
    /// </summary>
    private string logPathList;
    /// <summary>
    /// Replaced as a whole by the background thread and read by ShouldWrite on caller threads;
    /// while it is null, every source falls through to metadata tracking.
    /// </summary>
    private SecurityAuditConfigurationStorage configurationStorage;

    /// <summary>
    /// Must stay declared after Time and MetadataCollections: static initializers run in text
    /// order, and this constructor starts a thread that uses both.
    /// </summary>
    internal static readonly SecurityAuditService Instance = new ();

    private SecurityAuditService()
    {
        logController = LogInfrastructure.RegisterLog(ProfilingLogControllerFactory.Security(), LogInfrastructure.GetDefaultLogPath());
        // Both event controllers are registered before the background thread starts, so the first
        // metadata flush already has a writer.
        logController.RegisterEventController(SecurityAuditEntryCollector.EventController, 1);
        logController.RegisterEventController(SecurityAuditMetadataRecord.EventController, 2);

        integration =new ();
        integration.Bind(this);

        eventBuilder =new ();

        configuration  = SecurityAuditConfiguration.Instance;

        metrics = new SecurityAuditMetricsInternal();

        // The loop below runs until this source is cancelled.
        cancellationTokenSource = new CancellationTokenSource();
        // Background, so the audit loop does not keep the process alive.
        var thr = new Thread(BackgroundThread)
        {
            IsBackground = true,
            Name = "BackgroundThread"
        };
        thr.Start();
    }

    /// <summary>
    /// Builds an audit entry for TSource and returns it even when its data will not be written,
    /// with shouldWrite and the attribute settings taken from the configuration check. The compiler
    /// fills in callerMemberName, and it must not be empty.
    /// </summary>
    public static ISecurityAuditEntry CreateEntry<
        TSource
    >(
        IServiceProvider serviceProvider,
        SecurityAuditActivity securityAuditActivity,
        string eventName,
        Action<SecurityAuditParameterCollector> initializationAction = null,
        [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null
    ) {
        if (string.IsNullOrEmpty(eventName)) {
            throw new ArgumentNullException(nameof(eventName));
        }

        if (securityAuditActivity == null) {
            throw new ArgumentNullException(nameof(securityAuditActivity));
        }

        if (serviceProvider == null) {
            throw new ArgumentNullException(nameof(serviceProvider));
        }

        if (string.IsNullOrEmpty(callerMemberName)) {
            throw new ArgumentNullException(nameof(callerMemberName));
        }

        string eventNameFinal;
        // A name over 128 characters becomes its first 99 characters, "...", the hash in hex (two
        // digits per byte), "..." and its last 10 characters. A 200-character name therefore keeps
        // characters 0 to 98 and 190 to 199, and the hash tells apart long names with equal ends
        // unless the hashes collide.
        if (eventName.Length > 128) {
            byte[] hash = PearsonHash.Calculate(6, eventName);
            char[] hex = Hex(hash);
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(eventName.Substring(0, 99));
            stringBuilder.Append("...");
            stringBuilder.Append(hex);
            stringBuilder.Append("...");
            stringBuilder.Append(eventName.Substring(eventName.Length - 10));
            eventNameFinal = stringBuilder.ToString();
        } else {
            eventNameFinal = eventName;
        }

        // Parameter names are compared without case, so names that differ only in case collapse to
        // one entry.
        var parameters = new Dictionary<string, SecurityAuditActivity.SecurityAuditParameterOptions>(StringComparer.OrdinalIgnoreCase);
        var parameterCollector = new SecurityAuditParameterCollector(parameters);
        // The caller's initializer runs first, so the builder's PrepareCreateEntry is called with
        // the caller's parameters already set.
        initializationAction?.Invoke(parameterCollector);

        Instance.EventBuilder.PrepareCreateEntry<TSource>(serviceProvider, securityAuditActivity, eventNameFinal, parameterCollector, callerMemberName);

        // Domain name and description come from the "dn" and "dd" parameters when present and
        // otherwise stay empty; they become part of the per-event metadata key.
        string domainName = string.Empty;
        string domainDescription = string.Empty;
        if (parameterCollector.Parameters.TryGetValue("dn", out SecurityAuditActivity.SecurityAuditParameterOptions optionsDn)) {
            domainName = optionsDn.Value;
        }
        if (parameterCollector.Parameters.TryGetValue("dd", out SecurityAuditActivity.SecurityAuditParameterOptions optionsDd)) {
            domainDescription = optionsDd.Value;
        }

        // Settings are set only when a configured Data-mode event matched; IgnoreConfiguration can
        // make shouldWrite true while settings stay null.
        bool shouldWrite = ShouldWrite(securityAuditActivity.SourceName, securityAuditActivity.EventType, eventNameFinal, domainName, domainDescription, out SecurityAuditEventSettings settings);
        var auditEntryImpl = new SecurityAuditEntryCollector(SecurityAuditConfiguration.Instance, securityAuditActivity, eventNameFinal, parameters, settings, TypeOf<TSource>.Raw, callerMemberName, shouldWrite);

        Instance.EventBuilder.AfterCreateEntry<TSource>(serviceProvider, auditEntryImpl);

        return auditEntryImpl;
    }

    private static readonly char[] HexAlphabet = new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'};

    /// <summary>
    /// Lower-case hex, high nibble first: byte 0x3C gives '3' then 'c'.
    /// </summary>
    private static char[] Hex(byte[] data)
    {
        char[] hex = new char[data.Length * 2];
        int i = 0;
        foreach (byte b in data) {
            hex[i++] = HexAlphabet[b >> 4];
            hex[i++] = HexAlphabet[b & 0b1111];
        }

        return hex;
    }

    /// <summary>
    /// Blank names throw, and a disabled configuration returns false before anything is tracked. If
    /// storage has an Enabled config for the source, the event-level check decides, or
    /// IgnoreConfiguration forces true. Otherwise the source is recorded as seen, and only
    /// IgnoreConfiguration can make the result true.
    /// </summary>
    private static bool ShouldWrite(string sourceType, string eventType, string eventName, string domainName, string domainDescription, out SecurityAuditEventSettings settings)
    {
        if (string.IsNullOrWhiteSpace(sourceType)) {
            throw new ArgumentNullException(nameof(sourceType));
        }

        if (string.IsNullOrWhiteSpace(eventType)) {
            throw new ArgumentNullException(nameof(eventType));
        }

        if (string.IsNullOrWhiteSpace(eventName)) {
            throw new ArgumentNullException(nameof(eventName));
        }

        if (SecurityAuditConfiguration.Instance.Disabled) {
            settings = null;
            return false;
        }

        // Copied to a local so one storage object is used throughout, even if the background
        // thread swaps the field meanwhile.
        SecurityAuditConfigurationStorage storage = Instance.configurationStorage;
        if (storage != null) {
            if (storage.TryGetSourceConfig(sourceType, out SourceConfig sourceConfig)) {
                if (sourceConfig.Mode == SecurityAuditSourceMode.Enabled) {
                    // ShouldWriteEvent is evaluated first, so its metadata bookkeeping happens
                    // even when IgnoreConfiguration would make the result true anyway.
                    return ShouldWriteEvent(sourceConfig, eventType, eventName, domainName, domainDescription, out settings) || SecurityAuditConfiguration.Instance.IgnoreConfiguration;
                }
            }
        }

        // Reached when there is no storage, no config for the source, or a source that is not
        // Enabled; the entry is then picked up by the next metadata flush.
        EventSourceMetadata metadata= MetadataCollections.Sources.GetOrAdd(sourceType, st => new EventSourceMetadata(st));
        // Truncated to whole seconds: 90.7 seconds elapsed stores 90.
        metadata.LastOccurrence = (int)Time.Elapsed.TotalSeconds;

        settings = null;
        return SecurityAuditConfiguration.Instance.IgnoreConfiguration;
    }

    /// <summary>
    /// Checks the event type, then the event. An unknown event type records type metadata. A known
    /// type that is not Enabled returns false with no tracking. An unknown event, or one not in
    /// Data mode, records event metadata and increments its counter. Only a configured Data-mode
    /// event returns true with its settings.
    /// </summary>
    private static bool ShouldWriteEvent(SourceConfig sourceConfig, string eventType, string eventName, string domainName, string domainDescription, out SecurityAuditEventSettings settings)
    {
        if (!sourceConfig.TryGetEventTypeMode(eventType, out var eventTypeMode)) {
            int lastOccurrence = (int)Time.Elapsed.TotalSeconds;
            EventTypeMetadataKey key = new EventTypeMetadataKey(sourceConfig.SourceType, eventType);
            EventTypeMetadata value = MetadataCollections.EventsTypes.GetOrAdd(key, key.Create);

            value.LastOccurrence = lastOccurrence;
            settings = null;
            return false;
        }

        if (eventTypeMode != SecurityAuditSourceMode.Enabled) {
            settings = null;
            return false;
        }

        if (!sourceConfig.TryGetEvent(eventType, eventName, out EventConfig config)) {
            int lastOccurrence = (int)Time.Elapsed.TotalSeconds;
            // The key includes the domain name, so the same event in different domains is tracked
            // and counted separately; the description does not split entries.
            EventMetadataKey key = new EventMetadataKey(sourceConfig.SourceType, eventType, eventName, domainName, domainDescription);
            EventMetadata value = MetadataCollections.Events.GetOrAdd(key, key.Create);

            value.LastOccurrence = lastOccurrence;
            EventMetadata.SetCounter(value);

            settings = null;
            return false;
        }

        if (config.Mode != SecurityAuditEventMode.Data) {
            int lastOccurrence = (int)Time.Elapsed.TotalSeconds;
            EventMetadataKey key = new EventMetadataKey(sourceConfig.SourceType, eventType, eventName, domainName, domainDescription);
            EventMetadata value= MetadataCollections.Events.GetOrAdd(key, key.Create);

            value.LastOccurrence = lastOccurrence;
            EventMetadata.SetCounter(value);

            settings = null;
            return false;
        }

        settings = config.AuditEventSettings;
        return true;
    }

    /// <summary>
    /// A metrics object or builder supplied by the configuration overrides the internal default and
    /// is checked on every access, so a later change takes effect without restart.
    /// </summary>
    internal ISecurityAuditMetrics Metrics => configuration.Metrics ?? metrics;

    internal ISecurityAuditEventBuilder EventBuilder => configuration.EventBuilder ?? eventBuilder;

    /// <summary>
    /// Applies a semicolon-separated list of log base paths. Blank input is ignored and keeps the
    /// current paths, and a list equal to the last one, ignoring case, is skipped.
    /// </summary>
    private void ChangeLogPathList(string newLogPathList)
    {
        if (string.IsNullOrWhiteSpace(newLogPathList)) {
            return;
        }

        if (string.Equals(logPathList, newLogPathList, StringComparison.OrdinalIgnoreCase)) {
            return;
        }

        logPathList = newLogPathList;

        string[] strings = newLogPathList.Split(';');
        string[] result = new string[strings.Length];

        int i = 0;
        foreach (string path in strings) {
            if (!string.IsNullOrWhiteSpace(path)) {
                result[i++] = path;
            }
        }

        // Shrinks the array to the paths kept, so "a;;b; " becomes ["a", "b"].
        Array.Resize(ref result, i);
        logController.ChangeLogBasePaths(result);
    }

    /// <summary>
    /// Runs until cancellation, waking about once a second, with the real work done at most once a
    /// minute. Exceptions within a pass are swallowed and the loop carries on to the next pass.
    /// </summary>
    private void BackgroundThread()
    {
        try {
            // Starting at -1000 makes the first pass due at once: 0.5 - (-1000) = 1000.5, which
            // exceeds 60.
            long lastScan = -1000;

            while (!cancellationTokenSource.IsCancellationRequested) {
                try {
                    // Read again on every pass, so an integration set in the configuration
                    // replaces the internal one without restart.
                    SecurityAuditIntegration integration = configuration.Integration ?? this.integration;

                    double now = Time.Elapsed.TotalSeconds;

                    // Both blocks test the same condition, and lastScan changes only in the second
                    // block's finally, so they always run in the same pass.
                    if (now - lastScan > TimeSpan.FromMinutes(1).TotalSeconds) {
                        ChangeLogPathList(configuration.LogPathList);

                        // While disabled, no configuration is fetched, but log paths are still
                        // applied and metadata is still flushed.
                        if (!configuration.Disabled) {
                            integration.SetConfigurationParameters(configuration.ConfigurationParameters);

                            SecurityAuditConfigurationStorage configurationStorageNew;
                            // Passes the current checksum, or null before the first storage; the
                            // field is replaced only when TryGetConfiguration returns true, so a
                            // false result keeps the previous storage.
                            if (integration.TryGetConfiguration(configurationStorage?.Checksum, out configurationStorageNew)) {
                                configurationStorage = configurationStorageNew;
                            }
                        }
                    }

                    if (now - lastScan > TimeSpan.FromMinutes(1).TotalSeconds) {
                        try {
                            try {
                                foreach (var pair in MetadataCollections.Sources) {
                                    EventSourceMetadata value = pair.Value;

                                    // Due when never sent or when more than FlushMetadataInterval
                                    // seconds have passed: with an interval of 300 and a last send
                                    // at 100, now = 401 sends again but now = 400 does not.
                                    if (value.LastSend == 0 || now - value.LastSend > configuration.FlushMetadataInterval) {
                                        SecurityAuditMetadataRecord record = value.ToAuditMetadata();

                                        // An integration that can handle events takes the record
                                        // directly; otherwise it goes through WriteRecord to the
                                        // security log, which counts it as sent or lost.
                                        if (integration.CanHandleEvent) {
                                            integration.HandleMetadataInternal(record);
                                        } else {
                                            WriteRecord(record);
                                        }

                                        // Stamped from the clock after sending; a send during the
                                        // first second stores 0, which the next scan treats as
                                        // never sent.
                                        value.LastSend = (int)Time.Elapsed.TotalSeconds;
                                    }
                                }

                                foreach (var pair in MetadataCollections.EventsTypes) {
                                    EventTypeMetadata value = pair.Value;

                                    if (value.LastSend == 0 || now - value.LastSend > configuration.FlushMetadataInterval) {
                                        SecurityAuditMetadataRecord record = value.ToAuditMetadata();

                                        if (integration.CanHandleEvent) {
                                            integration.HandleMetadataInternal(record);
                                        } else {
                                            WriteRecord(record);
                                        }

                                        value.LastSend = (int)Time.Elapsed.TotalSeconds;
                                    }
                                }

                                foreach (var pair in MetadataCollections.Events) {
                                    EventMetadata value = pair.Value;

                                    if (value.LastSend == 0 || now - value.LastSend > configuration.FlushMetadataInterval) {
                                        SecurityAuditMetadataRecord record = value.ToAuditMetadata();

                                        if (integration.CanHandleEvent) {
                                            integration.HandleMetadataInternal(record);
                                        } else {
                                            WriteRecord(record);
                                        }

                                        value.LastSend = (int)Time.Elapsed.TotalSeconds;
                                    }

                                    // Only event entries expire here, once unseen for more than
                                    // FlushMetadataInterval seconds, which also drops their
                                    // counter. Removing during enumeration is allowed on
                                    // ConcurrentDictionary, and sources and event types are not
                                    // removed in this loop.
                                    if (now - value.LastOccurrence > configuration.FlushMetadataInterval) {
                                        MetadataCollections.Events.TryRemove(pair.Key, out _);
                                    }
                                }
                            } catch {
                                // ignored
                            }
                        } finally {
                            // Set in finally, so a failed flush still waits a minute before the
                            // next attempt instead of retrying every second.
                            lastScan = (long)Time.Elapsed.TotalSeconds;
                        }
                    }
                } catch (Exception) {
                    // ignored
                }

                // Waits up to one second and returns early when the token is cancelled.
                cancellationTokenSource.Token.WaitHandle.WaitOne(1000);
            }
        } catch (Exception) {
            // ignored
        }
    }

    /// <summary>
    /// Enqueues any record on the security log. Null records and records written while disabled are
    /// skipped without counting; a rejected enqueue or a missing controller counts as lost, and an
    /// accepted one as sent.
    /// </summary>
    internal void WriteRecord(object record)
    {
        if (record == null) {
            return;
        }

        if (configuration.Disabled) {
            return;
        }

        if (logController?.Enqueue(record) ?? false) {
            Metrics.SentCounterIncrement();
        } else {
            Metrics.LostCounterIncrement();
        }
    }

    /// <summary>
    /// Default builder whose hooks are all empty, so entries pass through unchanged unless the
    /// configuration supplies its own builder.
    /// </summary>
    private sealed class SecurityAuditEventBuilderInternal: ISecurityAuditEventBuilder
    {
        public void AfterCreateEntry<
            TSource
        >(IServiceProvider serviceProvider, ISecurityAuditEntry entry)
        {
        }

        public void PrepareCreateEntry<
            TSource
        >(IServiceProvider serviceProvider, SecurityAuditActivity securityAuditActivity, string eventName, SecurityAuditParameterCollector parameterCollector, string callerMemberName)
        {
        }

        public void PrepareWriteEntry(ISecurityAuditEntry entry, string callerMemberName = null)
        {
        }

        public void RegisterActivity<
            TSource
        >(SecurityAuditActivity activity)
        {
        }
    }

    /// <summary>
    /// Default integration, bound to the service in its constructor and used whenever the
    /// configuration provides none.
    /// </summary>
    private sealed class SecurityAuditIntegrationInternal: SecurityAuditIntegration
    {
        internal SecurityAuditIntegrationInternal(): base(false)
        {
        }
    }

    /// <summary>
    /// Default metrics: two static counters share one name and differ only by a "type" label of
    /// "lost" or "sent", so they are created once per process however many metrics objects exist.
    /// </summary>
    private sealed class SecurityAuditMetricsInternal : ISecurityAuditMetrics
    {
        private const string COUNTER_NAME = "write_event_counter";

        private static readonly ProfilingLabels EventLostLabel  = ProfilingLabels<SecurityAuditService>.Set("type", "lost");
        private static readonly ProfilingLabels EventSentLabel  = ProfilingLabels<SecurityAuditService>.Set("type", "sent");

        private static readonly ILongCounter LostCounter = CountersController.CreateLongCounter(EventLostLabel, COUNTER_NAME);
        private static readonly ILongCounter SentCounter = CountersController.CreateLongCounter(EventSentLabel, COUNTER_NAME);

        public void LostCounterIncrement()
        {
            LostCounter.Increment();
        }

        public void SentCounterIncrement()
        {
            SentCounter.Increment();
        }
    }
}
