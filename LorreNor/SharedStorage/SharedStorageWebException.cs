/*
 * Declares a sealed, serializable exception that any code can catch but only this assembly can
 * construct, because every constructor is internal.
 */
namespace LorreNor.SharedStorage;

using System;
using System.Runtime.Serialization;

[Serializable]
public sealed class SharedStorageWebException : Exception
{
    internal SharedStorageWebException(string message) : base(message) { }
    internal SharedStorageWebException() { }
    internal SharedStorageWebException(string message, Exception innerException) : base(message, innerException) { }
    /// <summary>
    /// Rebuilds the exception's state from serialized data during deserialization.
    /// </summary>
    internal SharedStorageWebException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
