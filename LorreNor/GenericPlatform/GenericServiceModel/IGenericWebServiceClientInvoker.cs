/*
 * Declares internal invokers that run a web service client request; all of them are disposable and
 * expose the request URI string through the shared base interface. The async variant starts a
 * request with BeginRequest and drives it through a controller that can cancel it or continue it
 * with a byte count. The sync variant exposes the request headers and stream, a Response call, and
 * the response headers and stream.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>
    /// Исполнитель запроса клиента веб-сервиса.
    /// </summary>
    internal interface IGenericWebServiceClientInvoker : IDisposable
    {
        string RequestUriString { get; }
    }

    /// <summary>
    /// Асинхронный исполнитель запроса клиента веб-сервиса.
    /// </summary>
    internal interface IGenericWebServiceClientAsyncInvoker : IGenericWebServiceClientInvoker
    {
        /// <summary>
        /// The constraint ties TParameters to GenericWebServiceClientInvokerRequestParameters, and
        /// the send action is typed on the same TParameters, so the parameters and the action must
        /// agree in type at compile time.
        /// </summary>
        GenericWebServiceClientAsyncInvokerTask BeginRequest<TParameters>(IGenericWebServiceClientAsyncInvokerController asyncController, TParameters parameters, GenericWebServiceClientAsyncInvokerSendRequestAction<TParameters> sendRequestAction)
            where TParameters : GenericWebServiceClientInvokerRequestParameters;
    }

    /// <summary>
    /// Управление асинхронным выполнением запроса.
    /// </summary>
    internal interface IGenericWebServiceClientAsyncInvokerController
    {
        bool WaitingSignal { get; }

        void Cancel();

        void Continue(long availableBytes);
    }

    /// <summary>
    /// Синхронный исполнитель запроса клиента веб-сервиса.
    /// </summary>
    internal interface IGenericWebServiceClientSyncInvoker : IGenericWebServiceClientInvoker
    {
        /// <summary>
        /// Same result type that Response() returns, exposed as a property.
        /// </summary>
        GenericWebServiceClientInvokerResponseResult ResponseResult { get; }

        void SetRequestHeader(string key, string value);

        void SetRequestHeaders(NameValueCollection headers);

        NameValueCollection GetRequestHeaders();

        Stream GetRequestStream();

        GenericWebServiceClientInvokerResponseResult Response();

        NameValueCollection GetResponseHeaders();

        Stream GetResponseStream();
    }
}
