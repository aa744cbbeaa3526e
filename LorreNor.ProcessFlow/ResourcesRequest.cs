/*
 * Callers set LogicalMemory; the allocation flags and Exception have internal setters, so only
 * this assembly reports the outcome.
 */
namespace LorreNor.ProcessFlow
{
    using System;

    public sealed class ResourcesRequest
    {
        public long LogicalMemory { get; set; }
        public Exception Exception { get; internal set; }
        public bool LogicalMemoryAllocated { get; internal set; }
        public bool LogicalMemoryLimitExceeded { get; internal set; }
    }
}
