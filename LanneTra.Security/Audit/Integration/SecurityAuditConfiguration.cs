using System;
using System.Collections.Generic;
using System.Threading;

namespace LanneTra.Security.Audit.Integration
{
    /// <summary>
    /// Конфигурация средства аудита
    /// </summary>
    public sealed class SecurityAuditConfiguration
    {
        /// <summary>
        /// Конфигурация средства аудита для разовой инициализации
        /// </summary>
        public static readonly SecurityAuditConfiguration Instance = new();
        
        /// <summary>
        /// Both the default and the lower bound for the flush interval, in seconds.
        /// </summary>
        private const int DefaultFlushMetadataIntervalSec = 600;

        private string? logPathList;
        /// <summary>
        /// Collection is off until SetDisabled(false) or ChangeLogPath with disableCollect false is
        /// called.
        /// </summary>
        private bool disabled = true;
        private bool ignoreConfiguration;
        private int flushMetadataInterval = DefaultFlushMetadataIntervalSec;
        private IReadOnlyDictionary<ConfigurationParameter, string>? configurationParameters;

        private SecurityAuditIntegration? integration;
        private ISecurityAuditEventBuilder? eventBuilder;
        private ISecurityAuditMetrics? metrics;

        private SecurityAuditConfiguration()
        {
        }
        
        /// <summary>
        /// Реализация метода обработки событий
        /// </summary>
        internal SecurityAuditIntegration? Integration => integration;
        
        /// <summary>
        /// Реализация построитель событий
        /// </summary>
        internal ISecurityAuditEventBuilder? EventBuilder => eventBuilder;
        
        /// <summary>
        /// Реализация метрик
        /// </summary>
        internal ISecurityAuditMetrics? Metrics => metrics;

        /// <summary>
        /// Имя директории для создания журнала
        /// </summary>
        internal string? LogPathList => logPathList;

        /// <summary>
        /// Конфигурация хранилища журналов
        /// </summary>
        internal IReadOnlyDictionary<ConfigurationParameter, string>? ConfigurationParameters => configurationParameters;

        /// <summary>
        /// Признак, что сбор событий средства аудита отключен
        /// </summary>
        public bool Disabled => disabled;

        /// <summary>
        /// Признак, что средство аудита будет работать без полученной конфигурации
        /// </summary>
        public bool IgnoreConfiguration => ignoreConfiguration;

        /// <summary>
        /// Количество секунд для сброса метаданных в журнал
        /// </summary>
        public int FlushMetadataInterval => flushMetadataInterval;

        /// <summary>
        /// Установить каталоги аудита и включить сбор событий
        /// </summary>
        public void ChangeLogPath(string logPath, bool disableCollect, bool ignoreConfig)
        {
            // The path is applied first; an empty path is ignored while both flags are still set.
            ChangeLogPath(logPath);
            SetDisabled(disableCollect);
            SetIgnoreConfiguration(ignoreConfig);
        }

        /// <summary>
        /// Установить каталоги аудита и включить сбор событий
        /// </summary>
        public void ChangeLogPath(string logPath)
        {
            // An empty or null path keeps the previous value, so the path can't be cleared this
            // way.
            if (string.IsNullOrEmpty(logPath)) 
                return;
            
            logPathList = logPath;
        }

        /// <summary>
        /// Признак, что сбор событий отключен
        /// </summary>
        public void SetDisabled(bool disabledCollect)
        {
            disabled = disabledCollect;
        }

        /// <summary>
        /// Установить признак, что средство аудита будет работать без полученной конфигурации
        /// </summary>
        public void SetIgnoreConfiguration(bool ignoreConfig)
        {
            ignoreConfiguration = ignoreConfig;
        }

        /// <summary>
        /// Установить таймаут сброса метаданных в журнал
        /// </summary>
        public void SetFlushMetadataInterval(int interval)
        {
            // Negative values are ignored. Anything below 600 is raised to 600: 30 becomes 600,
            // 900 stays 900.
            if (interval < 0)
                return;
            
            flushMetadataInterval = Math.Max(interval, DefaultFlushMetadataIntervalSec);
        }
        
        /// <summary>
        /// Установить параметры конфигурации для хранилища журналов
        /// </summary>
        public void SetTelemetryConfiguration(IReadOnlyDictionary<ConfigurationParameter, string> parameters)
        {
            // The dictionary is held by reference, not copied.
            configurationParameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
        }

        /// <summary>
        /// Инициализировать построителя события
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void InitializeEventBuilder(ISecurityAuditEventBuilder builder)
        {
            if (builder == null)
                throw new ArgumentNullException(nameof(builder));
            
            // Atomic set-once: only the first builder is kept, and any later call throws, even
            // with the same instance.
            if (Interlocked.CompareExchange(ref eventBuilder, builder, null) != null)
                throw new InvalidOperationException("Повторная привязка сервиса не допустима.");
        }
        
        /// <summary>
        /// Инициализировать реализацию метода обработки событий безопасности
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void InitializeIntegration(SecurityAuditIntegration securityAuditIntegration)
        {
            if (securityAuditIntegration == null) 
                throw new ArgumentNullException(nameof(securityAuditIntegration));
            
            // The atomic exchange guarantees one integration per process before it is bound to the
            // service.
            if (Interlocked.CompareExchange(ref integration, securityAuditIntegration, null) != null)
                throw new InvalidOperationException("Повторная привязка сервиса не допустима.");

            // Binding happens after the field is set; if Bind throws, the integration stays
            // recorded and can't be replaced.
            securityAuditIntegration.Bind(SecurityAuditService.Instance);
        }

        /// <summary>
        /// Инициализировать метрики
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public void InitializeMetric(ISecurityAuditMetrics newMetrics)
        {
            if (newMetrics == null) 
                throw new ArgumentNullException(nameof(newMetrics));
            
            if (Interlocked.CompareExchange(ref metrics, newMetrics, null) != null)
                throw new InvalidOperationException("Повторная привязка сервиса не допустима.");
        }
    }
}
