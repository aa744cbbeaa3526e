/*
 * Implements the authorization and metadata provider interfaces by turning each call into an HTTP
 * request to a remote service, through one AcpHttpAuthorizationProviderClent that a constructor
 * builds and every method shares. Each operation follows the same path: it builds an anonymous
 * request object or a query string from the Security* token types, calls a GET or POST helper on
 * the client, and maps the private wire classes at the bottom of the class back into public result
 * types. Most operations come as an async method and a blocking twin with the same request shape
 * and mapping, so a change to one usually needs the same change in the other. Many async members
 * are explicit interface implementations that callers reach only through IAcpAuthorizationProvider
 * or IAcpCacheAuthorizationProvider. When the client returns null, most methods substitute an
 * empty array, a default object, false, 0 or an Undefined token instead of throwing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using LanneTra.Extensions.Logging;

namespace LanneTra.Security.Authorization
{
    /// <summary>
    /// Serves both provider interfaces from one object. Its only state is the client field, so
    /// every method is a stateless translation between the provider types and the service's
    /// requests and responses.
    /// </summary>
    internal sealed class AcpHttpAuthorizationProvider : IAcpCacheAuthorizationProvider, IAcpAuthorizationProvider
    {
        /// <summary>
        /// Set once in a constructor and never replaced, because it is readonly. Every request in
        /// this class goes through it.
        /// </summary>
        private readonly AcpHttpAuthorizationProviderClent client;

        /// <summary>
        /// Hands the caller's HttpClient and the optional logger straight to the client. The logger
        /// may be left null.
        /// </summary>
        public AcpHttpAuthorizationProvider(System.Net.Http.HttpClient httpClient, Microsoft.Extensions.Logging.ILogger logger = null)
        {
            this.client = new AcpHttpAuthorizationProviderClent(httpClient, logger);
        }

        /// <summary>
        /// Lets the client set up its own transport from a service URL. The useWebRequest flag is
        /// passed to the client unchanged and is not read anywhere in this class.
        /// </summary>
        public AcpHttpAuthorizationProvider(string serviceUrl, bool useWebRequest, Microsoft.Extensions.Logging.ILogger logger = null)
        {
            this.client = new AcpHttpAuthorizationProviderClent(serviceUrl, useWebRequest, logger);
        }

        /// <summary>
        /// Convenience form for one permission. It wraps the permission in a one-element array,
        /// runs the batch method and returns the first flag. If the client yields null, the batch
        /// fallback is a one-element all-false array, so the answer is false.
        /// </summary>
        public async Task<bool> AuthorizeAsync(SecuritySubjectToken subjectToken, SecurityPermission permission, CancellationToken cancellationToken = default)
        {
            var result = await AuthorizeAsync(subjectToken, new SecurityPermission[] { permission }, cancellationToken);
            
            return result[0];
        }

        /// <summary>
        /// Blocking twin of the single-permission AuthorizeAsync. It goes through the blocking
        /// batch Authorize, so the same null-to-false fallback applies.
        /// </summary>
        public bool Authorize(SecuritySubjectToken subjectToken, SecurityPermission permission, CancellationToken cancellationToken = default)
        {
            var result = Authorize(subjectToken, new SecurityPermission[] { permission }, cancellationToken);
            
            return result[0];
        }

        /// <summary>
        /// Checks all permissions in one POST. The fallback array is sized to permissions.Length,
        /// so position i of the answer is read as the decision for permissions[i].
        /// </summary>
        public async Task<bool[]> AuthorizeAsync(SecuritySubjectToken subjectToken, SecurityPermission[] permissions, CancellationToken cancellationToken)
        {
            // ActivityToken is always read, while GroupToken and StructContextToken are optional
            // and are sent as null when absent. Context pairs each attribute token with the value
            // at the same index in AttributeValues. Example: tokens [a, b] with values [x, y] give
            // {a: x, b: y}. AttributeValues therefore needs at least as many entries as
            // AttributeTokens, and a repeated attribute token makes ToDictionary throw
            // ArgumentException.
            var request = new
            {
                SubjectToken = subjectToken.Token,
                Permissions = permissions.Select(x => new
                {
                    ActivityToken = x.ActivityToken.Token,
                    GroupToken = x.GroupToken?.Token,
                    StructContextToken = x.StructContextToken?.Token,
                    Context = x.AttributeTokens.Select((a, i) => new KeyValuePair<string, string>(a.Token, x.AttributeValues[i]))
                                               .ToDictionary(d => d.Key, d => d.Value)
                })
            };

            var result = await client.ExecutePostAsync<bool[]>("auth/v7/authorize", request, cancellationToken);

            // A null response becomes an all-false array of the same length. Example: three
            // permissions give [false, false, false], so every permission reads as denied.
            return result ?? new bool[permissions.Length];
        }

        /// <summary>
        /// Blocking twin of the batch AuthorizeAsync, with the same request shape and the same
        /// all-false fallback. It calls ExecutePost instead of ExecutePostAsync.
        /// </summary>
        public bool[] Authorize(SecuritySubjectToken subjectToken, SecurityPermission[] permissions, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                SubjectToken = subjectToken.Token,
                Permissions = permissions.Select(x => new
                {
                    ActivityToken = x.ActivityToken.Token,
                    GroupToken = x.GroupToken?.Token,
                    StructContextToken = x.StructContextToken?.Token,
                    Context = x.AttributeTokens.Select((a, i) => new KeyValuePair<string, string>(a.Token, x.AttributeValues[i]))
                                               .ToDictionary(d => d.Key, d => d.Value)
                })
            };

            // Same endpoint as the async version. Keep the path and the request shape in step
            // between the two methods.
            var result = client.ExecutePost<bool[]>("auth/v7/authorize", request, cancellationToken);

            return result ?? new bool[permissions.Length];
        }

        /// <summary>
        /// Explicit interface member, so callers reach it only through IAcpAuthorizationProvider.
        /// The public blocking form is GetSubjectToken.
        /// </summary>
        async Task<SecuritySubjectToken> IAcpAuthorizationProvider.GetSubjectTokenAsync(string subject, CancellationToken cancellationToken)
        {
            // The subject is escaped before it is added to the query string.
            var token = await client.ExecuteGetStringAsync("meta/v7/subject-token?subject=" + Uri.EscapeDataString(subject), cancellationToken);

            // A null response maps to SecuritySubjectToken.Undefined rather than to a token
            // wrapping null.
            return token != null ? new SecuritySubjectToken(token) : SecuritySubjectToken.Undefined;
        }

        /// <summary>
        /// Blocking twin of the explicit GetSubjectTokenAsync. It escapes the subject the same way
        /// and falls back to Undefined in the same way.
        /// </summary>
        public SecuritySubjectToken GetSubjectToken(string subject, CancellationToken cancellationToken = default)
        {
            var token = client.ExecuteGetString("meta/v7/subject-token?subject=" + Uri.EscapeDataString(subject), cancellationToken);

            return token != null ? new SecuritySubjectToken(token) : SecuritySubjectToken.Undefined;
        }

        /// <summary>
        /// Posts the SecuritySubsystem argument itself as the body, without reshaping it into an
        /// anonymous object as the other calls do.
        /// </summary>
        async Task<SecuritySubsystemToken> IAcpAuthorizationProvider.GetSubsystemTokenAsync(SecuritySubsystem subsystem, CancellationToken cancellationToken)
        {
            var request = subsystem;

            // Unlike the other calls, this one does not apply a ?? fallback here.
            // SecuritySubsystemToken.Undefined goes to the client as a fourth argument, so the
            // client decides when that value is returned.
            return await client.ExecutePostAsync<SecuritySubsystemToken>("meta/v7/subsystem-token", request, cancellationToken, SecuritySubsystemToken.Undefined);
        }

        /// <summary>
        /// Blocking twin of GetSubsystemTokenAsync. It hands the same Undefined fallback to
        /// ExecutePost.
        /// </summary>
        public SecuritySubsystemToken GetSubsystemToken(SecuritySubsystem subsystem, CancellationToken cancellationToken = default)
        {
            var request = subsystem;

            return client.ExecutePost<SecuritySubsystemToken>("meta/v7/subsystem-token", request, cancellationToken, SecuritySubsystemToken.Undefined);
        }

        /// <summary>
        /// Posts the subsystem token together with the descriptive fields of each attribute and
        /// returns the attribute tokens the service sends back. A null response gives an empty
        /// array.
        /// </summary>
        async Task<SecurityAttributeToken[]> IAcpAuthorizationProvider.GetAttributeTokensAsync(SecuritySubsystemToken subsystemToken, SecurityAttribute[] attributes, CancellationToken cancellationToken)
        {
            // Only the five listed fields of each SecurityAttribute are sent. A field added to
            // SecurityAttribute does not reach the service unless it is added here as well.
            var request = new
            {
                SubsystemToken = subsystemToken.Token,
                Attributes = attributes.Select(x => new
                {
                    Name = x.Name,
                    DisplayName = x.DisplayName,
                    Description = x.Description,
                    Type = x.Type,
                    IsArray = x.IsArray
                })
            };

            var result = await client.ExecutePostAsync<SecurityAttributeToken[]>("meta/v7/attribute-token", request, cancellationToken);

            return result ?? System.Array.Empty<SecurityAttributeToken>();
        }

        /// <summary>
        /// Works like GetAttributeTokensAsync but for activities. Each activity carries its
        /// attribute tokens as plain strings, so attribute tokens have to exist before activity
        /// tokens that refer to them are requested.
        /// </summary>
        async Task<SecurityActivityToken[]> IAcpAuthorizationProvider.GetActivityTokensAsync(SecuritySubsystemToken subsystemToken, SecurityActivity[] activities, CancellationToken cancellationToken)
        {
            var request = new
            {
                SubsystemToken = subsystemToken.Token,
                Activities = activities.Select(x => new
                {
                    Name = x.Name,
                    DisplayName = x.DisplayName,
                    Description = x.Description,
                    Type = x.Type,
                    AttributeTokens = x.AttributeTokens.Select(a => a.Token)
                })
            };

            var result = await client.ExecutePostAsync<SecurityActivityToken[]>("meta/v7/activity-token", request, cancellationToken);

            return result ?? System.Array.Empty<SecurityActivityToken>();
        }

        /// <summary>
        /// A GET with no parameters. Each AcpApplication becomes a SecuritySubsystemInfo: its Token
        /// string is wrapped in SecuritySubsystemToken and the other fields are copied. A null
        /// response gives an empty array.
        /// </summary>
        async Task<SecuritySubsystemInfo[]> IAcpAuthorizationProvider.GetRegisteredSubsystemsAsync(CancellationToken cancellationToken)
        {
            var rawResult = await client.ExecuteGetAsync<AcpApplication[]>("meta/v7/app", cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecuritySubsystemInfo>();

            return rawResult.Select(x => new SecuritySubsystemInfo
            {
                Token = new SecuritySubsystemToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                Version = x.Version
            }).ToArray();
        }

        /// <summary>
        /// Blocking twin of GetRegisteredSubsystemsAsync, with the same mapping and the same
        /// empty-array fallback.
        /// </summary>
        public SecuritySubsystemInfo[] GetRegisteredSubsystems(CancellationToken cancellationToken = default)
        {
            var rawResult = client.ExecuteGet<AcpApplication[]>("meta/v7/app", cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecuritySubsystemInfo>();

            return rawResult.Select(x => new SecuritySubsystemInfo
            {
                Token = new SecuritySubsystemToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                Version = x.Version
            }).ToArray();
        }

        /// <summary>
        /// Posts an empty string array to the same endpoint that
        /// GetStructContextTokensAsync(string[]) uses with named contexts. The result is whatever
        /// the service returns for an empty list, or an empty array when the client yields null.
        /// </summary>
        async Task<SecurityStructContextToken[]> IAcpAuthorizationProvider.GetStructContextTokensAsync(CancellationToken cancellationToken)
        {
            var request = new string[] { };

            var result = await client.ExecutePostAsync<SecurityStructContextToken[]>("meta/v7/struct-context-token", request, cancellationToken);

            return result ?? System.Array.Empty<SecurityStructContextToken>();
        }

        /// <summary>
        /// Reuses the batch overload with a one-element array and reduces the answer with
        /// FirstOrNull, which is why the return type is nullable.
        /// </summary>
        public async Task<SecurityStructContextToken?> GetStructContextTokenAsync(string structContext, CancellationToken cancellationToken = default)
        {
            return (await GetStructContextTokensAsync(new string[] { structContext }, cancellationToken)).FirstOrNull();
        }

        /// <summary>
        /// Blocking twin of GetStructContextTokenAsync. It goes through GetStructContextTokens.
        /// </summary>
        public SecurityStructContextToken? GetStructContextToken(string structContext, CancellationToken cancellationToken = default)
        {
            return GetStructContextTokens(new string[] { structContext }, cancellationToken).FirstOrNull();
        }

        /// <summary>
        /// Public lookup of struct context tokens by name. A null response becomes an empty array,
        /// so to a caller it looks the same as an answer with no matches.
        /// </summary>
        public async Task<SecurityStructContextToken[]> GetStructContextTokensAsync(string[] structContexts, CancellationToken cancellationToken)
        {
            var result = await client.ExecutePostAsync<SecurityStructContextToken[]>("meta/v7/struct-context-token", structContexts, cancellationToken);

            return result ?? System.Array.Empty<SecurityStructContextToken>();
        }

        /// <summary>
        /// Blocking twin of the named batch lookup, with the same empty-array fallback.
        /// </summary>
        public SecurityStructContextToken[] GetStructContextTokens(string[] structContexts, CancellationToken cancellationToken = default)
        {
            var result = client.ExecutePost<SecurityStructContextToken[]>("meta/v7/struct-context-token", structContexts, cancellationToken);

            return result ?? System.Array.Empty<SecurityStructContextToken>();
        }

        /// <summary>
        /// Posts the group names as a bare string array and returns the group tokens from the
        /// response. A null response gives an empty array.
        /// </summary>
        async Task<SecurityGroupToken[]> IAcpAuthorizationProvider.GetGroupTokensAsync(string[] groups, CancellationToken cancellationToken)
        {
            var result = await client.ExecutePostAsync<SecurityGroupToken[]>("meta/v7/group-token", groups, cancellationToken);

            return result ?? System.Array.Empty<SecurityGroupToken>();
        }

        /// <summary>
        /// Sends only the token strings. The Select projection is lazy, so it is evaluated only
        /// when the client reads the body.
        /// </summary>
        async Task<SecurityStructContextInfo[]> IAcpAuthorizationProvider.GetStructContextInfosAsync(SecurityStructContextToken[] tokens, CancellationToken cancellationToken)
        {
            var request = tokens.Select(x => x.Token);

            var rawResult = await client.ExecutePostAsync<AcpStructContext[]>("meta/v7/struct-context-info", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityStructContextInfo>();

            // Each wire context becomes a SecurityStructContextInfo with its Token string wrapped
            // and its names copied. The order of the response is kept.
            return rawResult.Select(x => new SecurityStructContextInfo
            {
                Token = new SecurityStructContextToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description
            }).ToArray();
        }

        /// <summary>
        /// Blocking twin of GetStructContextInfosAsync, with the same request projection and
        /// mapping.
        /// </summary>
        public SecurityStructContextInfo[] GetStructContextInfos(SecurityStructContextToken[] structContexts, CancellationToken cancellationToken = default)
        {
            var request = structContexts.Select(x => x.Token);

            var rawResult = client.ExecutePost<AcpStructContext[]>
                ("meta/v7/struct-context-info", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityStructContextInfo>();

            return rawResult.Select(x => new SecurityStructContextInfo
            {
                Token = new SecurityStructContextToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description
            }).ToArray();
        }

        /// <summary>
        /// Builds the query by interpolation. The subsystem token goes in as it is, and
        /// activityType goes in through its default enum string form, not as the integer that the
        /// permission requests below send with an (int) cast.
        /// </summary>
        async Task<SecurityActivityInfo[]> IAcpAuthorizationProvider.GetRegisteredActivitiesAsync(SecuritySubsystemToken subsystemToken, ActivityType activityType, CancellationToken cancellationToken)
        {
            var rawResult = await client.ExecuteGetAsync<AcpActivity[]>
                ($"meta/v7/activity?app={subsystemToken.Token}&activityType={activityType}", 
                cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityActivityInfo>();

            // Attributes holds attribute token strings, and each one is wrapped in a
            // SecurityAttributeToken. Token and Type are carried over unchanged.
            return rawResult.Select(x => new SecurityActivityInfo
            {
                Token = new SecurityActivityToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                Type = x.Type,
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Blocking twin of GetRegisteredActivitiesAsync, with the same query string and mapping.
        /// </summary>
        public SecurityActivityInfo[] GetRegisteredActivities(SecuritySubsystemToken subsystemToken, ActivityType activityType, CancellationToken cancellationToken = default)
        {
            var rawResult = client.ExecuteGet<AcpActivity[]>
                ($"meta/v7/activity?app={subsystemToken.Token}&activityType={activityType}", 
                cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityActivityInfo>();

            return rawResult.Select(x => new SecurityActivityInfo
            {
                Token = new SecurityActivityToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                Type = x.Type,
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Asks for the struct contexts tied to one subject and one activity. The group is
        /// optional, and a null groupToken is sent as a null GroupToken.
        /// </summary>
        async Task<SecurityAuthorizedStructContexts> IAcpAuthorizationProvider.GetContextsAsync(SecuritySubjectToken subjectToken, SecurityActivityToken activityToken, SecurityGroupToken? groupToken, CancellationToken cancellationToken)
        {
            var request = new
            {
                SubjectToken = subjectToken.Token,
                ActivityToken = activityToken.Token,
                GroupToken = groupToken?.Token
            };

            var rawResult = await client.ExecutePostAsync<AcpAuthorizedStructContexts>("auth/v7/struct-context", request, cancellationToken);

            // A null response yields a default-constructed SecurityAuthorizedStructContexts, whose
            // members keep their own initial values.
            if (rawResult == null)
                return new SecurityAuthorizedStructContexts();

            // Success is carried over as AuthorizationResult, and each context string is wrapped
            // in a token in the order received.
            return new SecurityAuthorizedStructContexts
            {
                AuthorizationResult = rawResult.Success,
                StructContexts = rawResult.StructContexts.Select(sc => new SecurityStructContextToken(sc)).ToArray()
            };
        }

        /// <summary>
        /// Blocking twin of GetContextsAsync, with the same request, fallback and mapping.
        /// </summary>
        public SecurityAuthorizedStructContexts GetContexts(SecuritySubjectToken subjectToken, SecurityActivityToken activityToken, SecurityGroupToken? groupToken, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                SubjectToken = subjectToken.Token,
                ActivityToken = activityToken.Token,
                GroupToken = groupToken?.Token
            };

            var rawResult = client.ExecutePost<AcpAuthorizedStructContexts>
                ("auth/v7/struct-context", request, cancellationToken);

            if (rawResult == null)
                return new SecurityAuthorizedStructContexts();

            return new SecurityAuthorizedStructContexts
            {
                AuthorizationResult = rawResult.Success,
                StructContexts = rawResult.StructContexts.Select(sc => new SecurityStructContextToken(sc)).ToArray()
            };
        }

        /// <summary>
        /// Checks many subjects against many permissions in one request. Only ActivityToken and
        /// GroupToken are sent for each permission; StructContextToken and the attribute context
        /// are left out, unlike AuthorizeAsync. Both lists are turned into arrays with ToArray
        /// before the request is sent.
        /// </summary>
        public async Task<BulkAuthorizationResult> BulkAuthorizeAsync(SecuritySubjectToken[] subjectTokens, SecurityPermission[] permissions, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                SubjectTokens = subjectTokens.Select(x => x.Token).ToArray(),
                Permissions = permissions.Select(x => new
                {
                    ActivityToken = x.ActivityToken.Token,
                    GroupToken = x.GroupToken?.Token
                }).ToArray()
            };

            // The response is read straight into BulkAuthorizationResult, with no private wire
            // class in between. A null response becomes a new instance.
            var result = await client.ExecutePostAsync<BulkAuthorizationResult>("auth/v7/bulk-authorize", request, cancellationToken);

            return result ?? new BulkAuthorizationResult();
        }

        /// <summary>
        /// Blocking twin of BulkAuthorizeAsync, with the same reduced request shape.
        /// </summary>
        public BulkAuthorizationResult BulkAuthorize(SecuritySubjectToken[] subjectTokens, SecurityPermission[] permissions, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                SubjectTokens = subjectTokens.Select(x => x.Token).ToArray(),
                Permissions = permissions.Select(x => new
                {
                    ActivityToken = x.ActivityToken.Token,
                    GroupToken = x.GroupToken?.Token
                }).ToArray()
            };

            var result = client.ExecutePost<BulkAuthorizationResult>
                ("auth/v7/bulk-authorize", request, cancellationToken);

            return result ?? new BulkAuthorizationResult();
        }

        /// <summary>
        /// Returns the permission tokens the service sends for one subject and one activity. The
        /// optional struct context and group tokens are sent as null when absent.
        /// </summary>
        async Task<SecurityPermissionToken[]> IAcpAuthorizationProvider.GetPermissionsAsync(SecuritySubjectToken subjectToken, SecurityActivityToken activityToken, SecurityStructContextToken? structContextToken, SecurityGroupToken? groupToken, CancellationToken cancellationToken)
        {
            var request = new
            {
                SubjectToken = subjectToken.Token,
                ActivityToken = activityToken.Token,
                StructContextToken = structContextToken?.Token,
                GroupToken = groupToken?.Token
            };

            var rawResult = await client.ExecutePostAsync<AcpAppPermission[]>("auth/v7/activity-permission", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityPermissionToken>();

            // The wrapping is unconditional: each permission always gets new activity, struct
            // context and group token objects, built from whatever strings the service sent, and
            // its attribute strings are wrapped one by one.
            return rawResult.Select(x => new SecurityPermissionToken
            {
                ActivityToken = new SecurityActivityToken(x.Activity),
                StructContextToken = new SecurityStructContextToken(x.StructContext),
                GroupToken = new SecurityGroupToken(x.Group),
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Interface member marked Obsolete. It forwards to the activity-type overload with
        /// Operation | Action combined, so that overload receives both values in one request.
        /// </summary>
        [Obsolete]
        Task<SecurityPermissionToken[]> IAcpAuthorizationProvider.GetPermissionsAsync(SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken)
        {
            return ((IAcpAuthorizationProvider)this).GetPermissionsAsync(ActivityType.Operation | ActivityType.Action, subjectToken, subsystemToken, cancellationToken);
        }

        async Task<SecurityPermissionToken[]> IAcpAuthorizationProvider.GetPermissionsAsync(ActivityType activityType, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken)
        {
            // ActivityType is sent as an integer through the (int) cast. A combined value such as
            // Operation | Action travels as the bitwise OR of the two members.
            var request = new
            {
                ActivityType = (int)activityType,
                SubjectToken = subjectToken.Token,
                SubsystemToken = subsystemToken.Token
            };

            var rawResult = await client.ExecutePostAsync<AcpAppPermission[]>("auth/v7/app-permission", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityPermissionToken>();

            return rawResult.Select(x => new SecurityPermissionToken
            {
                ActivityToken = new SecurityActivityToken(x.Activity),
                StructContextToken = new SecurityStructContextToken(x.StructContext),
                GroupToken = new SecurityGroupToken(x.Group),
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Returns a nested collection rather than a flat list: one entry per activity, each with
        /// its groups, plus a jagged StructContexts array of context tokens.
        /// </summary>
        public async Task<SecurityPermissionCollection> GetPermissionCollectionAsync(ActivityType activityType, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                ActivityType = (int)activityType,
                SubjectToken = subjectToken.Token,
                SubsystemToken = subsystemToken.Token
            };

            var rawResult = await client.ExecutePostAsync<AcpAppPermissions>
                ("auth/v7/app-permissions", request, cancellationToken);

            if (rawResult == null)
                return new SecurityPermissionCollection();

            // ContextIndex is copied unchanged. Select keeps the order of both levels of
            // StructContexts, so a position in the wire array is the same position in the mapped
            // array.
            return new SecurityPermissionCollection
            {
                Permissions = rawResult.Permissions.Select(x => new SecurityUserPermission
                {
                    ActivityToken = new SecurityActivityToken(x.ActivityToken),
                    Groups = x.Groups.Select(g => new SecurityUserPermissionGroup
                    {
                        GroupToken = new SecurityGroupToken(g.GroupToken),
                        ContextIndex = g.ContextIndex,
                        AttributeTokens = g.AttributeTokens.Select(token => new SecurityAttributeToken(token)).ToArray()
                    }).ToArray()
                }).ToArray(),
                StructContexts = rawResult.StructContexts.Select(ctxes => ctxes.Select(c => new SecurityStructContextToken(c)).ToArray()).ToArray()
            };
        }

        /// <summary>
        /// Blocking twin of GetPermissionCollectionAsync. It posts to the same auth path and uses
        /// the same nested mapping.
        /// </summary>
        public SecurityPermissionCollection GetPermissionCollection(ActivityType activityType, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                ActivityType = (int)activityType,
                SubjectToken = subjectToken.Token,
                SubsystemToken = subsystemToken.Token
            };

            var rawResult = client.ExecutePost<AcpAppPermissions>
                ("auth/v7/app-permissions", request, cancellationToken);

            if (rawResult == null)
                return new SecurityPermissionCollection();

            return new SecurityPermissionCollection
            {
                Permissions = rawResult.Permissions.Select(x => new SecurityUserPermission
                {
                    ActivityToken = new SecurityActivityToken(x.ActivityToken),
                    Groups = x.Groups.Select(g => new SecurityUserPermissionGroup
                    {
                        GroupToken = new SecurityGroupToken(g.GroupToken),
                        ContextIndex = g.ContextIndex,
                        AttributeTokens = g.AttributeTokens.Select(token => new SecurityAttributeToken(token)).ToArray()
                    }).ToArray()
                }).ToArray(),
                StructContexts = rawResult.StructContexts.Select(ctxes => ctxes.Select(c => new SecurityStructContextToken(c)).ToArray()).ToArray()
            };
        }

        /// <summary>
        /// Same request and mapping as the activity-based GetPermissionsAsync, but posted under the
        /// sauth prefix instead of auth.
        /// </summary>
        async Task<SecurityPermissionToken[]> IAcpAuthorizationProvider.GetSecurePermissionsAsync(SecuritySubjectToken subjectToken, SecurityActivityToken activityToken, SecurityStructContextToken? structContextToken, SecurityGroupToken? groupToken, CancellationToken cancellationToken)
        {
            var request = new
            {
                SubjectToken = subjectToken.Token,
                ActivityToken = activityToken.Token,
                StructContextToken = structContextToken?.Token,
                GroupToken = groupToken?.Token
            };

            var rawResult = await client.ExecutePostAsync<AcpAppPermission[]>("sauth/v7/activity-permission", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityPermissionToken>();

            return rawResult.Select(x => new SecurityPermissionToken
            {
                ActivityToken = new SecurityActivityToken(x.Activity),
                StructContextToken = new SecurityStructContextToken(x.StructContext),
                GroupToken = new SecurityGroupToken(x.Group),
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Forwards with Operation | Action in the same way as the obsolete GetPermissionsAsync
        /// overload, though this member carries no Obsolete attribute.
        /// </summary>
        Task<SecurityPermissionToken[]> IAcpAuthorizationProvider.GetSecurePermissionsAsync(SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken)
        {
            return ((IAcpAuthorizationProvider)this).GetSecurePermissionsAsync(ActivityType.Operation | ActivityType.Action, subjectToken, subsystemToken, cancellationToken);
        }

        /// <summary>
        /// Same body and mapping as the activity-type GetPermissionsAsync, but posted to the sauth
        /// path.
        /// </summary>
        async Task<SecurityPermissionToken[]> IAcpAuthorizationProvider.GetSecurePermissionsAsync(ActivityType activityType, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken)
        {
            var request = new
            {
                ActivityType = (int)activityType,
                SubjectToken = subjectToken.Token,
                SubsystemToken = subsystemToken.Token
            };

            var rawResult = await client.ExecutePostAsync<AcpAppPermission[]>("sauth/v7/app-permission", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityPermissionToken>();

            return rawResult.Select(x => new SecurityPermissionToken
            {
                ActivityToken = new SecurityActivityToken(x.Activity),
                StructContextToken = new SecurityStructContextToken(x.StructContext),
                GroupToken = new SecurityGroupToken(x.Group),
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Same nested request and mapping as GetPermissionCollectionAsync, but posted under the
        /// sauth prefix.
        /// </summary>
        async Task<SecurityPermissionCollection> IAcpAuthorizationProvider.GetSecurePermissionCollectionAsync(ActivityType activityType, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken)
        {
            var request = new
            {
                ActivityType = (int)activityType,
                SubjectToken = subjectToken.Token,
                SubsystemToken = subsystemToken.Token
            };

            var rawResult = await client.ExecutePostAsync<AcpAppPermissions>
                ("sauth/v7/app-permissions", request, cancellationToken);

            if (rawResult == null)
                return new SecurityPermissionCollection();

            return new SecurityPermissionCollection
            {
                Permissions = rawResult.Permissions.Select(x => new SecurityUserPermission
                {
                    ActivityToken = new SecurityActivityToken(x.ActivityToken),
                    Groups = x.Groups.Select(g => new SecurityUserPermissionGroup
                    {
                        GroupToken = new SecurityGroupToken(g.GroupToken),
                        ContextIndex = g.ContextIndex,
                        AttributeTokens = g.AttributeTokens.Select(token => new SecurityAttributeToken(token)).ToArray()
                    }).ToArray()
                }).ToArray(),
                StructContexts = rawResult.StructContexts.Select(ctxes => ctxes.Select(c => new SecurityStructContextToken(c)).ToArray()).ToArray()
            };
        }

        /// <summary>
        /// Blocking twin of GetSecurePermissionCollectionAsync. Keep its path on sauth when
        /// changing either method.
        /// </summary>
        public SecurityPermissionCollection GetSecurePermissionCollection(ActivityType activityType, SecuritySubjectToken subjectToken, SecuritySubsystemToken subsystemToken, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                ActivityType = (int)activityType,
                SubjectToken = subjectToken.Token,
                SubsystemToken = subsystemToken.Token
            };

            var rawResult = client.ExecutePost<AcpAppPermissions>
                ("sauth/v7/app-permissions", request, cancellationToken);

            if (rawResult == null)
                return new SecurityPermissionCollection();

            return new SecurityPermissionCollection
            {
                Permissions = rawResult.Permissions.Select(x => new SecurityUserPermission
                {
                    ActivityToken = new SecurityActivityToken(x.ActivityToken),
                    Groups = x.Groups.Select(g => new SecurityUserPermissionGroup
                    {
                        GroupToken = new SecurityGroupToken(g.GroupToken),
                        ContextIndex = g.ContextIndex,
                        AttributeTokens = g.AttributeTokens.Select(token => new SecurityAttributeToken(token)).ToArray()
                    }).ToArray()
                }).ToArray(),
                StructContexts = rawResult.StructContexts.Select(ctxes => ctxes.Select(c => new SecurityStructContextToken(c)).ToArray()).ToArray()
            };
        }

        /// <summary>
        /// Posts a single permission built like one entry of the AuthorizeAsync request, with the
        /// same index pairing of AttributeTokens and AttributeValues and the same throw on a
        /// repeated attribute token.
        /// </summary>
        async Task<AssignmentInfo[]> IAcpAuthorizationProvider.GetAssignmentsAsync(SecurityPermission permission, CancellationToken cancellationToken)
        {
            var request = new
            {
                ActivityToken = permission.ActivityToken.Token,
                GroupToken = permission.GroupToken?.Token,
                StructContextToken = permission.StructContextToken?.Token,
                Context = permission.AttributeTokens.Select((a, i) => new KeyValuePair<string, string>(a.Token, permission.AttributeValues[i]))
                                           .ToDictionary(d => d.Key, d => d.Value)
            };

            var rawResult = await client.ExecutePostAsync<AcpAppAssignment[]>("auth/v7/assignment", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<AssignmentInfo>();

            // Each assignment becomes a subject token plus its permission tokens. The inner
            // mapping is the same one the GetPermissions methods use.
            return rawResult.Select(x => new AssignmentInfo
            {
                SubjectToken = new SecuritySubjectToken(x.Subject),
                PermissionTokens = x.Permissions.Select(p => new SecurityPermissionToken
                {
                    ActivityToken = new SecurityActivityToken(p.Activity),
                    StructContextToken = new SecurityStructContextToken(p.StructContext),
                    GroupToken = new SecurityGroupToken(p.Group),
                    AttributeTokens = p.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
                }).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Blocking twin of GetAssignmentsAsync, with the same request and nested mapping.
        /// </summary>
        public AssignmentInfo[] GetAssignments(SecurityPermission permission, CancellationToken cancellationToken = default)
        {
            var request = new
            {
                ActivityToken = permission.ActivityToken.Token,
                GroupToken = permission.GroupToken?.Token,
                StructContextToken = permission.StructContextToken?.Token,
                Context = permission.AttributeTokens.Select((a, i) => new KeyValuePair<string, string>(a.Token, permission.AttributeValues[i]))
                                           .ToDictionary(d => d.Key, d => d.Value)
            };

            var rawResult = client.ExecutePost<AcpAppAssignment[]>("auth/v7/assignment", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<AssignmentInfo>();

            return rawResult.Select(x => new AssignmentInfo
            {
                SubjectToken = new SecuritySubjectToken(x.Subject),
                PermissionTokens = x.Permissions.Select(p => new SecurityPermissionToken
                {
                    ActivityToken = new SecurityActivityToken(p.Activity),
                    StructContextToken = new SecurityStructContextToken(p.StructContext),
                    GroupToken = new SecurityGroupToken(p.Group),
                    AttributeTokens = p.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
                }).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Sends the attribute token strings and copies the descriptive fields of each answer into
        /// a SecurityAttributeInfo. A null response gives an empty array.
        /// </summary>
        async Task<SecurityAttributeInfo[]> IAcpAuthorizationProvider.GetAttributeInfosAsync(SecurityAttributeToken[] tokens, CancellationToken cancellationToken)
        {
            var request = tokens.Select(x => x.Token);

            var rawResult = await client.ExecutePostAsync<AcpAttribute[]>("meta/v7/attribute", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityAttributeInfo>();

            return rawResult.Select(x => new SecurityAttributeInfo
            {
                Token = new SecurityAttributeToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                Type = x.Type,
                IsArray = x.IsArray
            }).ToArray();
        }

        /// <summary>
        /// Posts to meta/v7/app, the same path that GetRegisteredSubsystemsAsync reads with GET.
        /// This POST carries a list of token strings, while the GET carries none, and both answers
        /// are read as AcpApplication.
        /// </summary>
        async Task<SecuritySubsystemInfo[]> IAcpAuthorizationProvider.GetSubsystemInfosAsync(SecuritySubsystemToken[] tokens, CancellationToken cancellationToken)
        {
            var request = tokens.Select(x => x.Token);

            var rawResult = await client.ExecutePostAsync<AcpApplication[]>("meta/v7/app", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecuritySubsystemInfo>();

            return rawResult.Select(x => new SecuritySubsystemInfo
            {
                Token = new SecuritySubsystemToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                Version = x.Version
            }).ToArray();
        }

        /// <summary>
        /// Posts token strings to meta/v7/activity. GetRegisteredActivitiesAsync reads the same
        /// path with GET and a query string, and both map AcpActivity in the same way.
        /// </summary>
        async Task<SecurityActivityInfo[]> IAcpAuthorizationProvider.GetActivityInfosAsync(SecurityActivityToken[] tokens, CancellationToken cancellationToken)
        {
            var request = tokens.Select(x => x.Token);

            var rawResult = await client.ExecutePostAsync<AcpActivity[]>("meta/v7/activity", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityActivityInfo>();

            return rawResult.Select(x => new SecurityActivityInfo
            {
                Token = new SecurityActivityToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                Type = x.Type,
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// Sends group token strings. Each AcpGroup becomes a SecurityGroupInfo with its Attributes
        /// strings wrapped as attribute tokens.
        /// </summary>
        async Task<SecurityGroupInfo[]> IAcpAuthorizationProvider.GetGroupInfosAsync(SecurityGroupToken[] tokens, CancellationToken cancellationToken)
        {
            var request = tokens.Select(x => x.Token);

            var rawResult = await client.ExecutePostAsync<AcpGroup[]>("meta/v7/group", request, cancellationToken);

            if (rawResult == null)
                return System.Array.Empty<SecurityGroupInfo>();

            return rawResult.Select(x => new SecurityGroupInfo
            {
                Token = new SecurityGroupToken(x.Token),
                Name = x.Name,
                DisplayName = x.DisplayName,
                Description = x.Description,
                AttributeTokens = x.Attributes.Select(token => new SecurityAttributeToken(token)).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// A null response gives PrimaryStorageToken.Undefined. Any non-null string becomes a new
        /// token object holding that text.
        /// </summary>
        async Task<PrimaryStorageToken> IAcpCacheAuthorizationProvider.GetPrimaryStorageTokenAsync(CancellationToken cancellationToken)
        {
            var token = await client.ExecuteGetStringAsync("meta/v7/ps", cancellationToken);

            return token != null ? new PrimaryStorageToken() { Token = token } : PrimaryStorageToken.Undefined;
        }

        /// <summary>
        /// Blocking twin of GetPrimaryStorageTokenAsync, with the same Undefined fallback.
        /// </summary>
        public PrimaryStorageToken GetPrimaryStorageToken(CancellationToken cancellationToken = default)
        {
            var token = client.ExecuteGetString("meta/v7/ps", cancellationToken);

            return token != null ? new PrimaryStorageToken() { Token = token } : PrimaryStorageToken.Undefined;
        }

        /// <summary>
        /// long.TryParse turns the response text into a number. Example: "42" gives 42, while null
        /// or non-numeric text gives 0, so 0 also marks an answer that could not be read.
        /// </summary>
        async Task<long> IAcpCacheAuthorizationProvider.GetMetadataVersionAsync(CancellationToken cancellationToken)
        {
            var rawResult = await client.ExecuteGetStringAsync("meta/v7/mv", cancellationToken);

            return long.TryParse(rawResult, out var version) ? version : 0;
        }

        /// <summary>
        /// Blocking twin of GetMetadataVersionAsync, with the same parse-or-0 rule.
        /// </summary>
        public long GetMetadataVersion(CancellationToken cancellationToken = default)
        {
            var rawResult = client.ExecuteGetString("meta/v7/mv", cancellationToken);

            return long.TryParse(rawResult, out var version) ? version : 0;
        }

        /// <summary>
        /// Reads the users version from meta/v7/uv and applies the same parse-or-0 rule as the
        /// metadata version.
        /// </summary>
        async Task<long> IAcpCacheAuthorizationProvider.GetUsersVersionAsync(CancellationToken cancellationToken)
        {
            var rawResult = await client.ExecuteGetStringAsync("meta/v7/uv", cancellationToken);

            return long.TryParse(rawResult, out var version) ? version : 0;
        }

        /// <summary>
        /// Blocking twin of GetUsersVersionAsync.
        /// </summary>
        public long GetUsersVersion(CancellationToken cancellationToken = default)
        {
            var rawResult = client.ExecuteGetString("meta/v7/uv", cancellationToken);

            return long.TryParse(rawResult, out var version) ? version : 0;
        }

        /// <summary>
        /// This returns the version of a single subject. The subject is escaped before it is added
        /// to the query string.
        /// </summary>
        public async Task<long> GetUserVersionAsync(string subject, CancellationToken cancellationToken = default)
        {
            // Same path as GetUsersVersionAsync plus a subject query parameter. Parsing falls back
            // to 0 in the same way, so a 0 here cannot be told apart from an answer that could not
            // be read.
            var rawResult = await client.ExecuteGetStringAsync("meta/v7/uv?subject=" + Uri.EscapeDataString(subject), cancellationToken);

            return long.TryParse(rawResult, out var version) ? version : 0;
        }

        /// <summary>
        /// Blocking twin of GetUserVersionAsync, with the same escaping and parsing.
        /// </summary>
        public long GetUserVersion(string subject, CancellationToken cancellationToken = default)
        {
            var rawResult = client.ExecuteGetString("meta/v7/uv?subject=" + Uri.EscapeDataString(subject), cancellationToken);

            return long.TryParse(rawResult, out var version) ? version : 0;
        }

        /// <summary>
        /// Starts paging by building the cookie that the next-page call expects: min version, max
        /// version and page size joined by dashes, followed by a trailing 0. Example: 5, 12 and 100
        /// give "5-12-100-0". The first page is then fetched exactly like any later page.
        /// </summary>
        Task<SubjectPage> IAcpCacheAuthorizationProvider.GetUsersFirstPageAsync(long minVersion, long maxVersion, int pageSize, CancellationToken cancellationToken)
        {
            var cookie = $"{minVersion}-{maxVersion}-{pageSize}-0";

            return GetUsersNextPageAsync(cookie, cancellationToken);
        }

        /// <summary>
        /// Blocking twin of GetUsersFirstPageAsync, with the same cookie format.
        /// </summary>
        public SubjectPage GetUsersFirstPage(long minVersion, long maxVersion, int pageSize, CancellationToken cancellationToken = default)
        {
            var cookie = $"{minVersion}-{maxVersion}-{pageSize}-0";

            return GetUsersNextPage(cookie, cancellationToken);
        }

        /// <summary>
        /// Fetches one page for the given cookie. To page on, callers pass the returned Cookie back
        /// in. After the first call that value comes straight from the service, so its format is
        /// set by the service.
        /// </summary>
        public async Task<SubjectPage> GetUsersNextPageAsync(string cookie, CancellationToken cancellationToken)
        {
            var rawResult = await client.ExecuteGetAsync<AcpSubjectPage>
                ($"meta/v7/userv?token=" + cookie, cancellationToken);

            // A null response gives Success = false, a null Cookie and empty arrays, which callers
            // can use as the signal to stop paging.
            if (rawResult == null)
                return new SubjectPage
                {
                    Cookie = null,
                    Subjects = System.Array.Empty<SecuritySubjectToken>(),
                    Success = false,
                    Versions = System.Array.Empty<long>()
                };

            // Success is true for any non-null response. Versions is taken as sent, and Subjects
            // wraps each token string in order, so both arrays keep the service's order.
            return new SubjectPage
            {
                Cookie = rawResult.Cookie,
                Success = true,
                Versions = rawResult.Versions,
                Subjects = rawResult.Tokens.Select(x => new SecuritySubjectToken(x)).ToArray()
            };
        }

        /// <summary>
        /// Blocking twin of GetUsersNextPageAsync, with the same failure page and mapping.
        /// </summary>
        public SubjectPage GetUsersNextPage(string cookie, CancellationToken cancellationToken = default)
        {
            var rawResult = client.ExecuteGet<AcpSubjectPage>
                ($"meta/v7/userv?token=" + cookie, cancellationToken);

            if (rawResult == null)
                return new SubjectPage
                {
                    Cookie = null,
                    Subjects = System.Array.Empty<SecuritySubjectToken>(),
                    Success = false,
                    Versions = System.Array.Empty<long>()
                };

            return new SubjectPage
            {
                Cookie = rawResult.Cookie,
                Success = true,
                Versions = rawResult.Versions,
                Subjects = rawResult.Tokens.Select(x => new SecuritySubjectToken(x)).ToArray()
            };
        }


        /// <summary>
        /// Wire shape of an activity. Attributes holds attribute token strings, which the mapping
        /// wraps in SecurityAttributeToken.
        /// </summary>
        private sealed class AcpActivity
        {
            public string? Token { get; set; }

            public string? Type { get; set; }

            public string? Name { get; set; }

            public string? DisplayName { get; set; }

            public string? Description { get; set; }

            public string[]? Attributes { get; set; }
        }

        /// <summary>
        /// Wire shape of one assignment: a subject token string and the permissions assigned to it,
        /// in the same form as AcpAppPermission.
        /// </summary>
        private sealed class AcpAppAssignment
        {
            public string? Subject { get; set; }

            public AcpAppPermission[]? Permissions { get; set; }
        }

        /// <summary>
        /// Wire shape of a subsystem, used by both the GET and the POST on meta/v7/app. Version is
        /// kept as a string and copied unchanged.
        /// </summary>
        private sealed class AcpApplication
        {
            public string? Token { get; set; }

            public string? Name { get; set; }

            public string? DisplayName { get; set; }

            public string? Description { get; set; }

            public string? Version { get; set; }
        }

        /// <summary>
        /// Wire shape of one permission, with each part given as a token string. The mapping wraps
        /// all four parts into Security* token types.
        /// </summary>
        private sealed class AcpAppPermission
        {
            public string? Activity { get; set; }

            public string? StructContext { get; set; }

            public string? Group { get; set; }

            public string[]? Attributes { get; set; }
        }

        /// <summary>
        /// Its collections start as empty arrays, so when the deserializer leaves initial values in
        /// place for members the answer omits, the mapping still finds arrays rather than nulls.
        /// </summary>
        private sealed class AcpAppPermissions
        {
            public AcpAppPermissionActivity[]? Permissions { get; set; } = System.Array.Empty<AcpAppPermissionActivity>();

            /// <summary>
            /// Jagged array with one inner array of context token strings per entry. The mapping
            /// keeps both levels in order.
            /// </summary>
            public string[][] StructContexts { get; set; } = System.Array.Empty<string[]>();
        }

        /// <summary>
        /// One activity in a permission collection. Its groups default to an empty array.
        /// </summary>
        private sealed class AcpAppPermissionActivity
        {
            public string ActivityToken { get; set; } = string.Empty;

            public AcpAppPermissionActivityGroup[] Groups { get; set; } = System.Array.Empty<AcpAppPermissionActivityGroup>();
        }

        private sealed class AcpAppPermissionActivityGroup
        {
            /// <summary>
            /// Copied unchanged into SecurityUserPermissionGroup.ContextIndex, with no range check
            /// here.
            /// </summary>
            public int ContextIndex { get; set; }

            public string GroupToken { get; set; } = string.Empty;

            public string[] AttributeTokens { get; set; } = System.Array.Empty<string>();
        }

        /// <summary>
        /// Wire shape of an attribute description, copied field for field into
        /// SecurityAttributeInfo.
        /// </summary>
        private sealed class AcpAttribute
        {
            public string? Token { get; set; }

            public string? Name { get; set; }

            public string? DisplayName { get; set; }

            public string? Description { get; set; }

            public string? Type { get; set; }

            public bool IsArray { get; set; }
        }

        /// <summary>
        /// Success becomes AuthorizationResult, and StructContexts defaults to an empty array.
        /// </summary>
        private sealed class AcpAuthorizedStructContexts
        {
            public bool Success { get; set; }

            public string[] StructContexts { get; set; } = System.Array.Empty<string>();
        }

        /// <summary>
        /// Wire shape of a group. Attributes holds attribute token strings that the mapping wraps.
        /// </summary>
        private sealed class AcpGroup
        {
            public string? Token { get; set; }

            public string? Name { get; set; }

            public string? DisplayName { get; set; }

            public string? Description { get; set; }

            public string[]? Attributes { get; set; }
        }

        /// <summary>
        /// Wire shape of a struct context, copied into SecurityStructContextInfo with its Token
        /// wrapped.
        /// </summary>
        private sealed class AcpStructContext
        {
            public string? Token { get; set; }

            public string? Name { get; set; }

            public string? DisplayName { get; set; }

            public string? Description { get; set; }
        }

        /// <summary>
        /// One page of users. Cookie is handed back to callers for the next request, and Tokens and
        /// Versions are mapped into SubjectPage in order.
        /// </summary>
        private class AcpSubjectPage
        {
            public string? Cookie { get; set; }

            public string[]? Tokens { get; set; }

            public long[]? Versions { get; set; }
        }
    }
}
