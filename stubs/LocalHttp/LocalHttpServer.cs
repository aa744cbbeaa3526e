// Helper of the server stand-ins (AcpServer, OpenIdProvider, UserDirectory): a small HTTP listener on the
// loopback address with a free port. It stands in for no outside code by itself.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.LocalHttp
{
    /// <summary>
    /// HTTP-сервер на 127.0.0.1 и свободном порту; каждый запрос передаётся в Handle.
    /// </summary>
    public abstract class LocalHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        private volatile bool stopped;

        protected LocalHttpServer()
        {
            BaseAddress = $"http://{IPAddress.Loopback}:{FreePort()}/";
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = GetType().Name };
            thread.Start();
        }

        /// <summary>
        /// Адрес сервера с завершающим '/'.
        /// </summary>
        public string BaseAddress { get; }

        /// <summary>
        /// Ответ на запрос: код, тип содержимого и тело; null - 404.
        /// </summary>
        protected abstract Response Handle(string method, string path, System.Collections.Specialized.NameValueCollection query, string body, WebHeaderCollection headers);

        public void Dispose()
        {
            stopped = true;
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Loop()
        {
            while (!stopped)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (stopped)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                body = reader.ReadToEnd();
            Response response;
            try
            {
                var path = request.Url.AbsolutePath.TrimStart('/');
                var headers = new WebHeaderCollection();
                headers.Add(request.Headers);
                response = Handle(request.HttpMethod, path, request.QueryString, body, headers) ?? Response.NotFound();
            }
            catch (Exception ex)
            {
                response = new Response(500, "text/plain", ex.ToString());
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(response.Body ?? string.Empty);
                context.Response.StatusCode = response.StatusCode;
                context.Response.ContentType = response.ContentType + "; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.OutputStream.Close();
            }
            catch (HttpListenerException)
            {
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public sealed class Response
        {
            public Response(int statusCode, string contentType, string body)
            {
                StatusCode = statusCode;
                ContentType = contentType;
                Body = body;
            }

            public int StatusCode { get; }

            public string ContentType { get; }

            public string Body { get; }

            public static Response Json(string json) => new Response(200, "application/json", json);

            public static Response Text(string text) => new Response(200, "text/plain", text);

            public static Response NotFound() => new Response(404, "text/plain", "not found");
        }
    }
}
