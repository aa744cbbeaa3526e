/*
 * Serializable base type carrying one immutable version number, set once.
 */
using System;

namespace LanneTra.Security.Audit.Internal;

[Serializable]
internal class ConfigBase
{
    public ConfigBase(long version)
    {
        Version = version;
    }

    public long Version { get; }
}
