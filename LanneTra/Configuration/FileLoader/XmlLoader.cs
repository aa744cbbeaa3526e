/*
 * Log entry produced while loading: it holds text, severity, an optional exception and optional
 * binding info. The source position, node ids, path and handler method are read from that binding
 * info.
 */
using System;
using System.Buffers;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;

namespace LanneTra.Configuration.FileLoader
{
    [PublicAPI]
    public readonly struct LoggerMessage
    {
        /// <summary>
        /// When absent, LineNumber and LinePosition read 0, BindingId reads -1, ParentBindingId
        /// reads 0 and Path reads null.
        /// </summary>
        private readonly LoggerMessageBindingInfo? bindingInfo;

        internal LoggerMessage(string message, TraceEventType messageType, Exception exception,
            LoggerMessageBindingInfo? bindingInfo = default)
        {
            Message = message;
            MessageType = messageType;
            Exception = exception;
            this.bindingInfo = bindingInfo;
        }

        public string Message { get; }

        public TraceEventType MessageType { get; }

        public Exception Exception { get; }

        public int LineNumber => bindingInfo?.BindingNode?.LineNumber ?? 0;

        public int LinePosition => bindingInfo?.BindingNode?.LinePosition ?? 0;

        public int BindingId => bindingInfo?.BindingNode?.Id ?? -1;

        /// <summary>
        /// A node with no parent also reads 0, which is the same as the root's id.
        /// </summary>
        public int ParentBindingId => bindingInfo?.BindingNode?.Parent?.Id ?? 0;

        public string Path => bindingInfo?.BindingNode?.Path;

        public MethodInfo HandlerMethodInfo => bindingInfo?.HandlerMethodInfo;
    }

    [PublicAPI]
    internal readonly struct LoggerMessageBindingInfo
    {
        /// <summary>
        /// Both fields may be null, and each LoggerMessage property checks for that.
        /// </summary>
        public readonly Node BindingNode;
        public readonly MethodInfo HandlerMethodInfo;

        public LoggerMessageBindingInfo(Node bindingNode = null, MethodInfo handlerMethodInfo = null)
        {
            BindingNode = bindingNode;
            HandlerMethodInfo = handlerMethodInfo;
        }
    }
}
