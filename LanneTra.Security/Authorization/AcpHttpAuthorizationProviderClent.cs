/*
 * Wraps calls to an HTTP service that return JSON or plain text, offering GET and POST in async
 * and blocking forms. The async methods always use the HttpClient. The blocking methods use either
 * that HttpClient or a per-call HttpWebRequest built from serviceUrl, depending on the
 * useWebRequest flag fixed at construction. Every path shares one fault policy: a 401 or 403
 * status becomes UnauthorizedAccessException. Other non-success statuses and logged exceptions
 * yield the caller's fallback value or null. On the HttpClient paths, cancellation and
 * HttpRequestException propagate unchanged.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;


namespace LanneTra.Security.Authorization
{
	internal sealed class AcpHttpAuthorizationProviderClent
	{
		#region Build
		/// <summary>
		/// Takes a caller-owned HttpClient, which must have a BaseAddress. The web-request path is
		/// turned off, so blocking calls also go through this client.
		/// </summary>
		public AcpHttpAuthorizationProviderClent(HttpClient httpClient, ILogger logger = null)
		{
			this.httpClient = httpClient;
			this.logger = logger ?? new NullLogger<AcpHttpAuthorizationProvider>();

			useWebRequest = false;

			string serviceUrl = httpClient.BaseAddress?.ToString();
			if (serviceUrl == null)
				throw new System.ArgumentNullException(nameof(httpClient), "Invalid HttpClient base address");

			if (serviceUrl.Last() != '/')
				serviceUrl += "/";
			this.serviceUrl = serviceUrl;
		}

		public AcpHttpAuthorizationProviderClent(string serviceUrl, bool useWebRequest, ILogger logger = null)
		{
			if (serviceUrl.Last() != '/')
				serviceUrl += "/";
			this.serviceUrl = serviceUrl;

			this.useWebRequest = useWebRequest;
			this.logger = logger ?? new NullLogger<AcpHttpAuthorizationProvider>();

			// This constructor creates its own HttpClient on the normalized address, used by the
			// async methods and by blocking calls when useWebRequest is false.
			httpClient = new HttpClient()
			{
				BaseAddress = new System.Uri(serviceUrl)
			};
		}
		#endregion

		#region Private members
		private const string HTTP_GET = "GET";
		private const string HTTP_POST = "POST";

		private readonly HttpClient httpClient;
		private readonly ILogger logger;
		private readonly bool useWebRequest;
		private readonly string serviceUrl;
		#endregion

		#region POST response
		/// <summary>
		/// Serializes request into the message body and hands off to ExecuteAsync. This path does
		/// not consult useWebRequest.
		/// </summary>
		public Task<TResponse> ExecutePostAsync<TResponse>(string url, object request, CancellationToken cancellationToken = default, TResponse valueOnFault = default)
		{
			var message = new HttpRequestMessage(HttpMethod.Post, url);
			message.Content = Serializer.SerializeToHttpContent(request);

			return ExecuteAsync<TResponse>(message, cancellationToken, valueOnFault);
		}

		/// <summary>
		/// The web-request branch serializes request straight into the request stream. The other
		/// branch builds the same message as ExecutePostAsync and blocks on it.
		/// </summary>
		public TResponse ExecutePost<TResponse>(string url, object request, CancellationToken cancellationToken = default, TResponse valueOnFault = default)
		{
			if (useWebRequest)
			{
				return ExecuteWebClientJsonResponse(HTTP_POST, url, request, valueOnFault);
			}
			else
			{
				var message = new HttpRequestMessage(HttpMethod.Post, url);
				message.Content = Serializer.SerializeToHttpContent(request);

				return ExecuteHttpClientJsonResponse(message, cancellationToken, valueOnFault);
			}
		}
		#endregion

		#region GET response
		public Task<TResponse> ExecuteGetAsync<TResponse>(string url, CancellationToken cancellationToken = default, TResponse valueOnFault = default)
		{
			var message = new HttpRequestMessage(HttpMethod.Get, url);
			return ExecuteAsync<TResponse>(message, cancellationToken, valueOnFault);
		}

		public TResponse ExecuteGet<TResponse>(string url, CancellationToken cancellationToken = default, TResponse valueOnFault = default)
		{
			if (useWebRequest)
			{
				// Passing null as request makes the web-request method send no body.
				return ExecuteWebClientJsonResponse<TResponse>(HTTP_GET, url, null, valueOnFault);
			}
			else
			{
				var message = new HttpRequestMessage(HttpMethod.Get, url);
				return ExecuteHttpClientJsonResponse(message, cancellationToken, valueOnFault);
			}
		}
		#endregion

		#region GET string response
		public async Task<string> ExecuteGetStringAsync(string url, CancellationToken cancellationToken = default)
		{
			HttpStatusCode statusCode = 0;
			try
			{
				var response = await httpClient.GetAsync(url, cancellationToken);
				if (response.IsSuccessStatusCode)
				{
					return await response.Content.ReadAsStringAsync(cancellationToken);
				}

				statusCode = response.StatusCode;
			}
			catch (System.OperationCanceledException)
			{
				throw;
			}
			catch (HttpRequestException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				logger.LogError(e, "{}", e.Message);
			}

			if (statusCode == HttpStatusCode.Unauthorized)
				throw new System.UnauthorizedAccessException("Client provides no credentials or invalid credentials");
			if (statusCode == HttpStatusCode.Forbidden)
				throw new System.UnauthorizedAccessException("Сlient has valid credentials but not enough privileges to perform an action on a resource");
			// Reached for non-success statuses other than 401 and 403, and after a logged
			// exception, so the caller gets null.
			return default;
		}

		public string ExecuteGetString(string url, CancellationToken cancellationToken = default)
		{
			if (useWebRequest)
			{
				return ExecuteWebClientStringResponse(url);
			}
			else
			{
				var message = new HttpRequestMessage(HttpMethod.Get, url);
				return ExecuteHttpClientStringResponse(message, cancellationToken);
			}
		}
		#endregion

		#region ExecuteJsonResponse
		/// <summary>
		/// Sends the message and deserializes a 2xx body from its stream. A deserialization failure
		/// lands in the general catch with statusCode still 0, so it is logged and valueOnFault is
		/// returned instead of an exception.
		/// </summary>
		private async Task<TResponse> ExecuteAsync<TResponse>(HttpRequestMessage message, CancellationToken cancellationToken = default, TResponse valueOnFault = default)
		{
			// Zero is not a defined HttpStatusCode, so when the call throws and is logged, it
			// matches neither check below.
			HttpStatusCode statusCode = 0;
			try
			{
				var response = await httpClient.SendAsync(message, cancellationToken);
				if (response.IsSuccessStatusCode)
				{
					using (var contentStream = await response.Content.ReadAsStreamAsync())
					{
						return await Serializer.DeserializeAsync<TResponse>(contentStream);
					}
				}

				statusCode = response.StatusCode;
			}
			catch (System.OperationCanceledException)
			{
				// Cancellation and transport failures rethrow with their stack intact instead of
				// being logged and turned into the fallback value.
				throw;
			}
			catch (HttpRequestException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				logger.LogError(e, "{}", e.Message);
			}

			// Only 401 and 403 escalate: a 404 or 500 response leaves this method returning
			// valueOnFault.
			if (statusCode == HttpStatusCode.Unauthorized)
				throw new System.UnauthorizedAccessException("Client provides no credentials or invalid credentials");
			if (statusCode == HttpStatusCode.Forbidden)
				throw new System.UnauthorizedAccessException("Сlient has valid credentials but not enough privileges to perform an action on a resource");
			return valueOnFault;
		}

		/// <summary>
		/// GetResponse throws WebException for error statuses, so the catch recovers the status
		/// code from the attached response. The code after the 2xx check only runs for non-2xx
		/// responses that did not throw. This path catches every exception, timeouts included, and
		/// takes no cancellation token.
		/// </summary>
		private TResponse ExecuteWebClientJsonResponse<TResponse>(string method, string url, object request, TResponse valueOnFault = default)
		{
			HttpStatusCode statusCode = 0;

			try
			{
				// The url is appended as text to a serviceUrl that already ends in '/', so a
				// leading '/' in url would produce a double slash.
				string requestUrl = serviceUrl + url;
				var webRequest = System.Net.WebRequest.CreateHttp(requestUrl);
				webRequest.Method = method;
				webRequest.ContentType = "application/json";

				// GET calls pass null here, so no request stream is opened.
				if (request != null)
				{
					using (var requestStream = webRequest.GetRequestStream())
					{
						Serializer.Serialize(requestStream, request);
					}
				}

				using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
				{
					int code = (int)webResponse.StatusCode;
					if (code >= 200 && code <= 299)
					{
						using (var contentStream = webResponse.GetResponseStream())
						{
							return Serializer.Deserialize<TResponse>(contentStream);
						}
					}

					statusCode = webResponse.StatusCode;
				}
			}
			catch (System.Exception e)
			{
				if (e is WebException webException && webException.Response is HttpWebResponse errorResponse)
					statusCode = errorResponse.StatusCode;
				logger.LogError(e, "{}", e.Message);
			}

			if (statusCode == HttpStatusCode.Unauthorized)
				throw new System.UnauthorizedAccessException("Client provides no credentials or invalid credentials");
			if (statusCode == HttpStatusCode.Forbidden)
				throw new System.UnauthorizedAccessException("Сlient has valid credentials but not enough privileges to perform an action on a resource");
			return valueOnFault;
		}

		/// <summary>
		/// Uses the same status and error handling as ExecuteWebClientJsonResponse, but reads a 2xx
		/// body whole as text. A null response stream gives null.
		/// </summary>
		private string ExecuteWebClientStringResponse(string url)
		{
			HttpStatusCode statusCode = 0;

			try
			{
				string requestUrl = serviceUrl + url;
				var webRequest = System.Net.WebRequest.CreateHttp(requestUrl);
				webRequest.Method = HTTP_GET;
				webRequest.ContentType = System.Net.Mime.MediaTypeNames.Text.Plain;

				using (var webResponse = (HttpWebResponse)webRequest.GetResponse())
				{
					int code = (int)webResponse.StatusCode;
					if (code >= 200 && code <= 299)
					{
						using (var contentStream = webResponse.GetResponseStream())
						{
							if (contentStream == null)
								return null;

							using var reader = new StreamReader(contentStream);
							return reader.ReadToEnd();
						}
					}

					statusCode = webResponse.StatusCode;
				}
			}
			catch (System.Exception e)
			{
				if (e is WebException webException && webException.Response is HttpWebResponse errorResponse)
					statusCode = errorResponse.StatusCode;
				logger.LogError(e, "{}", e.Message);
			}

			if (statusCode == HttpStatusCode.Unauthorized)
				throw new System.UnauthorizedAccessException("Client provides no credentials or invalid credentials");
			if (statusCode == HttpStatusCode.Forbidden)
				throw new System.UnauthorizedAccessException("Сlient has valid credentials but not enough privileges to perform an action on a resource");
			return null;
		}

		private TResponse ExecuteHttpClientJsonResponse<TResponse>(HttpRequestMessage message, CancellationToken cancellationToken = default, TResponse valueOnFault = default)
		{
			HttpStatusCode statusCode = 0;

			try
			{
				// Running SendAsync through Task.Run keeps its continuations off the caller's
				// synchronization context while this thread blocks. GetResult rethrows the
				// original exception rather than an AggregateException, so the catch clauses below
				// match OperationCanceledException and HttpRequestException directly.
				var response = Task.Run(() => httpClient.SendAsync(message, cancellationToken), cancellationToken).GetAwaiter().GetResult();
				if (response.IsSuccessStatusCode)
				{
					// The body read is blocked on the same way, and the stream is disposed once
					// deserialization finishes.
					var contentStream = Task.Run(() => response.Content.ReadAsStreamAsync(cancellationToken), cancellationToken).GetAwaiter().GetResult();
					using (contentStream)
					{
						return Serializer.Deserialize<TResponse>(contentStream);
					}
				}

				statusCode = response.StatusCode;
			}
			catch (System.OperationCanceledException)
			{
				throw;
			}
			catch (HttpRequestException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				logger.LogError(e, "{}", e.Message);
			}

			if (statusCode == HttpStatusCode.Unauthorized)
				throw new System.UnauthorizedAccessException("Client provides no credentials or invalid credentials");
			if (statusCode == HttpStatusCode.Forbidden)
				throw new System.UnauthorizedAccessException("Сlient has valid credentials but not enough privileges to perform an action on a resource");
			return valueOnFault;
		}

		/// <summary>
		/// Blocking text counterpart of ExecuteHttpClientJsonResponse, with the same send and fault
		/// handling, but the 2xx body is returned as a string and other results give null.
		/// </summary>
		private string ExecuteHttpClientStringResponse(HttpRequestMessage message, CancellationToken cancellationToken = default)
		{
			HttpStatusCode statusCode = 0;

			try
			{
				var response = Task.Run(() => httpClient.SendAsync(message, cancellationToken), cancellationToken).GetAwaiter().GetResult();
				if (response.IsSuccessStatusCode)
				{
					var contentStream = Task.Run(() => response.Content.ReadAsStreamAsync(cancellationToken), cancellationToken).GetAwaiter().GetResult();
					using (contentStream)
					{
						using var reader = new StreamReader(contentStream); 
						return reader.ReadToEnd();
					}
				}

				statusCode = response.StatusCode;
			}
			catch (System.OperationCanceledException)
			{
				throw;
			}
			catch (HttpRequestException)
			{
				throw;
			}
			catch (System.Exception e)
			{
				logger.LogError(e, "{}", e.Message);
			}

			if (statusCode == HttpStatusCode.Unauthorized)
				throw new System.UnauthorizedAccessException("Client provides no credentials or invalid credentials");
			if (statusCode == HttpStatusCode.Forbidden)
				throw new System.UnauthorizedAccessException("Сlient has valid credentials but not enough privileges to perform an action on a resource");
			return null;
		}
		#endregion
	}
}
