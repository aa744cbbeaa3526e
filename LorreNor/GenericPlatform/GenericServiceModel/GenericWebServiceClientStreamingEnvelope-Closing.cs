/*
 * Delegate for sending a request: it takes typed request parameters, a Stream and a
 * CancellationToken, and returns a Boolean.
 */
using System;
using System.IO;
using System.Threading;

#nullable enable

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    internal delegate Boolean GenericWebServiceClientAsyncInvokerSendRequestAction<in TParameters>(TParameters parameters, Stream stream, CancellationToken cancellationToken) where TParameters : GenericWebServiceClientInvokerRequestParameters;
}
