/*
 * Data types for a web service client and proxy: a contract attribute describing a service,
 * request parameters, a response result, an asynchronous request pairing a task with its
 * cancellation source, and operation descriptors carrying a name and arguments. The constructors
 * normalize missing input: an empty HTTP method becomes GET, and null argument arrays become empty
 * arrays.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using LorreNor.Catalog;

#nullable enable

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>
    /// Контракт веб-сервиса: имя сервиса, площадки (через запятую), сеть и признак поиска через
    /// службу обнаружения.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    public sealed class GenericWebServiceContractAttribute : LogicalCatalogTypeAttribute
    {
        public string? Name { get; set; }

        public string? Site { get; set; }

        public string? Network { get; set; }

        public bool ServiceDiscovery { get; set; }
    }

    /// <summary>
    /// Параметры запроса клиента веб-сервиса.
    /// </summary>
    public class GenericWebServiceClientInvokerRequestParameters
    {
        public GenericWebServiceClientInvokerRequestParameters(string method, string? contentType)
        {
            // Both null and an empty string fall back to "GET", so new(..., "", "text/xml") yields
            // Method "GET".
            Method = string.IsNullOrEmpty(method) ? "GET" : method;
            ContentType = contentType;
            // Each instance gets its own empty header collection; the property has no setter, so
            // callers add headers to this instance after construction.
            Headers = new NameValueCollection();
        }

        public string Method { get; }

        public string? ContentType { get; }

        public NameValueCollection Headers { get; }
    }

    /// <summary>
    /// Результат ответа веб-сервиса.
    /// </summary>
    public sealed class GenericWebServiceClientInvokerResponseResult
    {
        /// <summary>
        /// Error may be null alongside any status code; nothing here ties it to StatusCode.
        /// </summary>
        public GenericWebServiceClientInvokerResponseResult(HttpStatusCode statusCode, string? statusDescription, Exception? error)
        {
            StatusCode = statusCode;
            StatusDescription = statusDescription;
            Error = error;
        }

        public HttpStatusCode StatusCode { get; }

        public string? StatusDescription { get; }

        public Exception? Error { get; }
    }

    /// <summary>
    /// Асинхронный запрос клиента веб-сервиса.
    /// </summary>
    public sealed class GenericWebServiceClientAsyncInvokerTask
    {
        /// <summary>
        /// The source comes from the caller and is not disposed here, so its lifetime is managed
        /// outside this object.
        /// </summary>
        private readonly CancellationTokenSource cancellation;

        public GenericWebServiceClientAsyncInvokerTask(Task<GenericWebServiceClientInvokerResponseResult> task, CancellationTokenSource cancellation)
        {
            Task = task ?? throw new ArgumentNullException(nameof(task));
            this.cancellation = cancellation ?? throw new ArgumentNullException(nameof(cancellation));
        }

        public Task<GenericWebServiceClientInvokerResponseResult> Task { get; }

        public void Cancel()
        {
            // This only signals the token; the task stops only if it was started with and observes
            // that token, and a disposed source throws ObjectDisposedException.
            cancellation.Cancel();
        }
    }

    /// <summary>
    /// Операция, передаваемая через прокси веб-сервиса.
    /// </summary>
    public sealed class GenericWebProxyOperation
    {
        public GenericWebProxyOperation(string operationName, object?[] inputs)
        {
            // An empty name throws ArgumentNullException as well, not ArgumentException.
            if (string.IsNullOrEmpty(operationName))
                throw new ArgumentNullException(nameof(operationName));
            OperationName = operationName;
            // The given array is stored by reference, so later changes the caller makes to it
            // change this operation's inputs.
            Inputs = inputs ?? new object?[0];
        }

        public string OperationName { get; }

        public object?[] Inputs { get; }
    }

    /// <summary>
    /// Операция серверного контракта веб-сервиса (устаревший контракт).
    /// </summary>
    [Obsolete("Данный контракт заменен контрактом IGenericWebProxyContract", true)]
    public sealed class GenericWebServiceServerOperation
    {
        /// <summary>
        /// The Obsolete attribute is marked as an error, so any use of this type fails to compile;
        /// unlike GenericWebProxyOperation, the name is not checked.
        /// </summary>
        public GenericWebServiceServerOperation(string operationName, object?[] inputs)
        {
            OperationName = operationName;
            Inputs = inputs ?? new object?[0];
        }

        public string OperationName { get; }

        public object?[] Inputs { get; }
    }
}
