/*
 * Marks a class, struct, field or property as belonging to a named counters container and writes
 * that name to XML through the overridden WriteXmlInternal hook. The parameterless constructor
 * passes the shared default name to the named constructor, so both paths go through the same
 * blank-name check.
 */
using System;
using System.Diagnostics;
using System.Xml;

namespace LorreNor.Instrumentation {
    /// <summary>
    /// Контейнер метрик.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Struct, Inherited = false, AllowMultiple = false)]
    [DebuggerDisplay("CountersContainer={containerName}")]
    public sealed class RealtimeMonitoringCountersContainerAttribute : RealtimeMonitoringMetadataBaseAttribute {

        /// <summary>
        /// Used only by the parameterless constructor, so a default container still passes the same
        /// validation as an explicit name.
        /// </summary>
        private static readonly string defaultContainerName = "DEFAULT";
        
        private readonly string containerName;

        /// <summary>
        /// Название контейнера по умолчанию.
        /// </summary>
        public RealtimeMonitoringCountersContainerAttribute()
        : this(defaultContainerName) { }

        /// <summary>
        /// Указание контейнера у класс/в поле/в свойстве.
        /// </summary>
        public RealtimeMonitoringCountersContainerAttribute(string containerName) {
           // Null, empty or whitespace-only names throw ArgumentException, so ContainerName is
           // never blank after construction.
           if(string.IsNullOrWhiteSpace(containerName))
               throw new ArgumentException("Value cannot be null or whitespace.", "containerName");
            this.containerName = containerName;
        }

        /// <summary>
        /// Имя контейнера.
        /// </summary>
        public string ContainerName { get { return containerName; } }

        protected override void WriteXmlInternal(XmlWriter writer) {
            writer.WriteAttributeString("cn", containerName);
        }
    }
}
