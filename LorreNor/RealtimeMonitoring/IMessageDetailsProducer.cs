/*
 * Declares an internal producer of monitoring message details that turns an object into a named
 * snapshot item through TrySnapshotValue, optionally with a depths argument, and collects
 * snapshots with Add.
 */
namespace LorreNor.RealtimeMonitoring
{
    using System;
    using LorreNor.Instrumentation;

    internal interface IMessageDetailsProducer
    {
        bool CanSnapshotProduce { get; }

        IInstrumentationSettings LocalSettings { get; }

        bool TrySnapshotValue(out IRealtimeMonitoringNamedItem snapshot, string name, Object monitoringItem);

        bool TrySnapshotValue(out IRealtimeMonitoringNamedItem snapshot, string name, Object monitoringItem, int depths);

        void Add(IRealtimeMonitoringNamedItem snapshot);

        void AddCallingMethodName(string snapshotName);

    }


}
