using System;

namespace LorreNor.GenericPlatform.GenericServiceModel
{
    /// <summary>
    /// Задает HTTP-метод и шаблон адреса операции веб-сервиса, например ("POST", "download").
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class WebOperationAttribute : Attribute
    {
        public WebOperationAttribute(string method, string uriTemplate)
        {
            if (string.IsNullOrEmpty(method))
                throw new ArgumentNullException(nameof(method));
            Method = method;
            UriTemplate = uriTemplate ?? string.Empty;
        }

        /// <summary>
        /// HTTP-метод (см. <see cref="WebMethod"/>).
        /// </summary>
        public string Method { get; }

        /// <summary>
        /// Шаблон адреса операции относительно адреса сервиса.
        /// </summary>
        public string UriTemplate { get; }
    }
}
