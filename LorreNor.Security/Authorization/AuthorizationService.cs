/*
 * Checks user permissions through an access-control provider: the public constructor wraps an HTTP
 * provider in an adapter, while the internal one accepts any ICacheAuthorizationProvider. Context
 * strings are parsed with AuthorizationContext.Parse before each provider call. The IIdentity
 * overloads turn the identity into a SID and fall through to the string-user overloads. The
 * Authorize methods turn the provider's out exception into AuthorizationServiceException, while
 * the other queries return provider results as they are.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Principal;
using LanneTra.Security.Authorization;

namespace LorreNor.Security.Authorization
{
    /// <summary>
    /// Служба авторизации клиента поверх провайдера сервиса контроля доступа (ACP). Контексты разбираются
    /// локально (AuthorizationContext), пользователь передаётся провайдеру по SID.
    /// </summary>
    public sealed class AuthorizationService : IAuthorizationService, IInternalAuthorizationService
    {
        /// <summary>
        /// Параметр appSettings с адресом сервиса контроля доступа.
        /// </summary>
        public const string ServiceUrlSetting = "LanneTra.Acp.ServiceUrl";

        private readonly ICacheAuthorizationProvider provider;

        internal AuthorizationService(ICacheAuthorizationProvider provider)
        {
            this.provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        /// <summary>
        /// Служба, работающая с сервисом контроля доступа по адресу serviceUrl.
        /// </summary>
        public AuthorizationService(string serviceUrl)
            : this(new AcpProviderAdapter(new AcpHttpAuthorizationProvider(serviceUrl, false)))
        {
        }

        /// <summary>
        /// Служба по адресу из appSettings "LanneTra.Acp.ServiceUrl" файла конфигурации приложения.
        /// </summary>
        public static AuthorizationService CreateFromSettings()
        {
            // A missing or whitespace setting fails here with a message naming the setting,
            // instead of creating a provider with no address.
            var serviceUrl = ConfigurationManager.AppSettings[ServiceUrlSetting];
            if (string.IsNullOrWhiteSpace(serviceUrl))
                throw new AuthorizationServiceException($"Не задан адрес сервиса контроля доступа (appSettings \"{ServiceUrlSetting}\").");
            return new AuthorizationService(serviceUrl);
        }

        public bool Authorize(string userIdentifier, string context)
        {
            // The provider reports errors through an out exception; it is rethrown wrapped,
            // keeping its message and the original as the inner exception.
            var result = provider.Authorize(userIdentifier, AuthorizationContext.Parse(context), out var exception);
            if (exception != null)
                throw new AuthorizationServiceException(exception.Message, exception);
            return result;
        }

        public bool[] Authorize(string userIdentifier, IList<string> contexts)
        {
            // Every context is parsed before the provider is called, so a context that fails to
            // parse stops the call before any request is made.
            var parsed = contexts.Select(AuthorizationContext.Parse).ToArray();
            var result = provider.Authorize(userIdentifier, parsed, out var exception);
            if (exception != null)
                throw new AuthorizationServiceException(exception.Message, exception);
            return result;
        }

        /// <summary>
        /// These queries do no exception translation; the provider's result goes back unchanged.
        /// </summary>
        public IList<string> GetStructContexts(string userIdentifier, string context) =>
            provider.GetStructContexts(userIdentifier, AuthorizationContext.Parse(context));

        public IList<string> GetAssignments(string context) =>
            provider.GetAssignments(AuthorizationContext.Parse(context));

        public IList<PermissionObject> GetSubsystemPermissions(string userIdentifier, string subsystemName) =>
            provider.GetSubsystemPermissions(userIdentifier, subsystemName);

        public bool Authorize(string context) => Authorize(AcpIdentityHelper.GetCurrent(), context);

        public bool Authorize(IIdentity identity, string context) => Authorize(UserSid(identity), context);

        public bool[] Authorize(IList<string> contexts) => Authorize(AcpIdentityHelper.GetCurrent(), contexts);

        public bool[] Authorize(IIdentity identity, IList<string> contexts) => Authorize(UserSid(identity), contexts);

        /// <summary>
        /// У текущего пользователя есть хотя бы одно разрешение в какой-либо подсистеме.
        /// </summary>
        public bool HasAnyPermission()
        {
            // Permissions are requested subsystem by subsystem, and Any stops at the first
            // non-empty list. With subsystems A, B, C where A has none and B has one, C is never
            // queried. With no subsystems the result is false. The second out array is not used.
            var sid = UserSid(AcpIdentityHelper.GetCurrent());
            provider.GetSubsystems(out string[] names, out long[] _);
            return names.Any(name => provider.GetSubsystemPermissions(sid, name).Count != 0);
        }

        private static string UserSid(IIdentity identity)
        {
            // A null identity throws ArgumentNullException; an identity whose SID comes back empty
            // or whitespace throws AuthorizationServiceException.
            if (identity == null)
                throw new ArgumentNullException(nameof(identity));
            var sid = AcpIdentityHelper.GetUserSid(identity);
            if (string.IsNullOrWhiteSpace(sid))
                throw new AuthorizationServiceException("Идентификатор пользователя не содержит информации о пользователе.");
            return sid;
        }
    }
}
