/*
 * Adapts a name- and id-based authorization interface onto the token-based provider held in svc.
 * Subsystem, operation and struct-context names, or numeric ids, are turned into tokens, passed to
 * svc, and the answers are mapped back into names, numeric ids or ushort context codes. Numeric
 * ids become tokens through fixed text formats ("operation:{id}", "C-{uid}"), and the reverse
 * direction parses the numbers back out of the token text. Permission groups live only in process
 * memory, in a static counter plus this instance's dictionary, and are read back by
 * GetUsersByPermissionGroup. Several int overloads call their long counterparts and narrow the
 * results.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using AuthorizationContext = LorreNor.Security.Authorization.AuthorizationContext;
using PermissionObject = LorreNor.Security.Authorization.PermissionObject;
using Operation = LorreNor.Security.Authorization.Operation;

namespace LanneTra.Security.Authorization;

/// <summary>
/// Every call is forwarded to svc, so the only state this adapter keeps is the permission-group
/// dictionary and the shared id counter.
/// </summary>
internal class AcpProviderAdapter : ICacheAuthorizationProvider
{
    /// <summary>
    /// Static, so group ids come from one sequence for all instances, even though each instance
    /// keeps its own permissionGroups dictionary.
    /// </summary>
    private static long groupIdCounter;
    private readonly IAcpCacheAuthorizationProvider svc;
    /// <summary>
    /// Maps a group id to the permission ids passed when the group was created; entries leave only
    /// through DeletePermissionGroup.
    /// </summary>
    private readonly ConcurrentDictionary<long, long[]> permissionGroups = new ConcurrentDictionary<long, long[]>();

    public AcpProviderAdapter(IAcpCacheAuthorizationProvider svc)
    {
        this.svc = svc;
    }

    /// <summary>
    /// Resolves a context in two steps: the subsystem by name, then an Operation-type activity in
    /// that subsystem by name, both compared case-insensitively. Returns null if either name is not
    /// registered or the subsystem token is Undefined.
    /// </summary>
    private SecurityActivityToken? GetActivityToken(AuthorizationContext authorizationContext)
    {
        var subsystemToken = svc.GetRegisteredSubsystems().FirstOrDefault(x => string.Equals(x.Name, authorizationContext.Subsystem, StringComparison.OrdinalIgnoreCase))?.Token;
        if (subsystemToken == null || subsystemToken == SecuritySubsystemToken.Undefined)
            return null;

        var activityToken = subsystemToken.HasValue ? svc.GetRegisteredActivities(subsystemToken.Value, ActivityType.Operation).FirstOrDefault(x => string.Equals(x.Name, authorizationContext.Name, StringComparison.OrdinalIgnoreCase))?.Token : null;
        if (activityToken == null)
            return null;

        return activityToken;
    }

    /// <summary>
    /// Batch form of GetActivityToken, indexed like the input array. A single context goes through
    /// the case-insensitive path; larger batches match names by the default comparer of HashSet and
    /// Dictionary, which is case-sensitive.
    /// </summary>
    private SecurityActivityToken?[] GetActivityTokens(AuthorizationContext[] authorizationContexts)
    {
        if (authorizationContexts.Length == 1) return [GetActivityToken(authorizationContexts[0])];

        var result = new SecurityActivityToken?[authorizationContexts.Length];
        var subsystemNames = authorizationContexts.Select(x => x.Subsystem).ToHashSet();

        // Only an empty input array gives an empty name set, and then the result is an empty
        // array.
        if (subsystemNames.Count == 0)
            return result;

        // Each requested subsystem's registered activities are fetched once, not once per context.
        // ToDictionary rejects duplicate keys, so the registry must not list one name twice here.
        var subsystemTokens = svc.GetRegisteredSubsystems()
            .Where(x => subsystemNames.Contains(x.Name))
            .ToDictionary(x => x.Name, x => x.Token, subsystemNames.Count);

        var activityTokens = new Dictionary<string, Dictionary<string, SecurityActivityToken>>(subsystemTokens.Count);
        foreach (var (subsystemKey, subsystemToken) in subsystemTokens)
        {
            var activities = svc.GetRegisteredActivities(subsystemToken, ActivityType.Operation);
            activityTokens[subsystemKey] = activities.ToDictionary(x => x.Name, x => x.Token, activities.Length);
        }

        // Contexts whose subsystem or operation name is not found keep a null entry, which callers
        // treat as unauthorized.
        for (var i = 0; i < result.Length; i++)
        {
            var context = authorizationContexts[i];

            if (activityTokens.TryGetValue(context.Subsystem, out var names) && names.TryGetValue(context.Name, out var activityToken))
            {
                result[i] = activityToken;
            }
        }

        return result;
    }

    /// <summary>
    /// Builds an operation token from a numeric permission id, e.g. 42 becomes "operation:42"; the
    /// ten-character prefix is what later parsing skips.
    /// </summary>
    private static SecurityActivityToken GetActivityToken(long permissionId)
    {
        return new SecurityActivityToken($"operation:{permissionId}");
    }

    /// <summary>
    /// Builds a subject token from a numeric user id, e.g. 7 becomes "C-7"; later parsing skips the
    /// two-character prefix.
    /// </summary>
    private static SecuritySubjectToken GetSubjectToken(long uid)
    {
        return new SecuritySubjectToken($"C-{uid}");
    }

    /// <summary>
    /// If the identifier parses and is exactly its Sid or SsoUserId (equal length), it is used
    /// unchanged. Otherwise the Sid is preferred, then the SsoUserId. Only an identifier that does
    /// not parse, or yields neither part, is resolved through svc.
    /// </summary>
    private SecuritySubjectToken GetSubjectToken(string userIdentifier)
    {
        if (UserInfo.Helpers.ParsedUserIdentifier.TryParseUserId(userIdentifier, out var pui))
        {
            if (userIdentifier.Length == pui.Sid.Length || userIdentifier.Length == pui.SsoUserId.Length)
                return new SecuritySubjectToken(userIdentifier);

            if (!pui.Sid.IsEmpty)
                return new SecuritySubjectToken(pui.Sid.ToString());

            if (!pui.SsoUserId.IsEmpty)
                return new SecuritySubjectToken(pui.SsoUserId.ToString());
        }

        return svc.GetSubjectToken(userIdentifier);
    }


    /// <summary>
    /// Returns false, with exception left null, when either the activity or the subject cannot be
    /// resolved; only then is svc.Authorize skipped.
    /// </summary>
    public bool Authorize(string userIdentifier, AuthorizationContext authorizationContext, out Exception exception)
    {
        exception = null;
        var activityToken = GetActivityToken(authorizationContext);
        if (activityToken == null)
            return false;

        var subjectToken = GetSubjectToken(userIdentifier);
        if (subjectToken == SecuritySubjectToken.Undefined)
            return false;

        // A context with an empty or whitespace-only StructContext is checked as a plain activity
        // permission, without a struct token.
        if (!string.IsNullOrWhiteSpace(authorizationContext.StructContext))
        {
            var structContextToken = svc.GetStructContextToken(authorizationContext.StructContext);
            var permission = new SecurityPermission(activityToken.Value, structContextToken);
            return svc.Authorize(subjectToken, permission);
        }
        else
        {
            return svc.Authorize(subjectToken, new SecurityPermission(activityToken.Value));
        }
    }

    /// <summary>
    /// An unresolved subject gives an all-false array as long as the input. Otherwise every context
    /// resolved to an activity is authorized in a single svc call.
    /// </summary>
    public bool[] Authorize(string userIdentifier, AuthorizationContext[] contexts, out Exception exception)
    {
        exception = null;
        var subjectToken = GetSubjectToken(userIdentifier);
        if (subjectToken == SecuritySubjectToken.Undefined)
            return new bool[contexts.Length];

        var activityTokens = GetActivityTokens(contexts);

        // Distinct struct context codes are resolved together, so a code shared by several
        // contexts is looked up only once.
        var structureContextCodes = contexts.Where(c => !string.IsNullOrWhiteSpace(c.StructContext))
                                            .Select(x => x.StructContext)
                                            .Distinct()
                                            .ToArray();
        // Tokens are matched to codes by position, so svc.GetStructContextTokens must return
        // exactly one token per code, in the same order as the codes array.
        var permissionContexts = structureContextCodes.Length != 0 ?
                                 svc.GetStructContextTokens(structureContextCodes)
                                    .Select((x, i) => (x, i)).ToDictionary(x => structureContextCodes[x.i], x => x.x)
                                 : null;

        var hasActivityNull = false;
        var permissions = new SecurityPermission[contexts.Length];
        for (var i = 0; i < contexts.Length; i++)
        {
            // Unresolved activities leave a null slot in permissions and set the flag that selects
            // the compacting path below.
            var activityToken = activityTokens[i];
            if (activityToken == null)
            {
                hasActivityNull = true;
                continue;
            }

            var context = contexts[i];
            var structToken = (permissionContexts != null && !string.IsNullOrEmpty(context.StructContext))
                              ? (SecurityStructContextToken?)permissionContexts.GetValueOrDefault(context.StructContext) : null;

            permissions[i] = new(activityToken.Value, structToken);
        }


        // When every activity resolved, the permission array lines up with contexts and svc's
        // answer is returned directly.
        if (!hasActivityNull)
        {
            return svc.Authorize(subjectToken, permissions);
        }

        // Null slots are removed before calling svc, and the loop below scatters the answers back.
        // Example: three contexts with the middle one unresolved send [p0, p2], get [r0, r1] and
        // return [r0, false, r1].
        var permissionsForAuthorization = permissions.Where(x => x != null).ToArray();
        var batchAuthorizationResult = svc.Authorize(subjectToken, permissionsForAuthorization);
        var finalResult = new bool[contexts.Length];
        // i walks the original positions and o walks the compact svc result, advancing only for
        // non-null permissions.
        for (int i = 0, o = 0; i < finalResult.Length; i++)
        {
            if (permissions[i] == null) continue;

            finalResult[i] = batchAuthorizationResult[o++];
        }

        return finalResult;
    }

    /// <summary>
    /// Lists the sids of the subjects assigned the context's permission. An unknown activity gives
    /// an empty list.
    /// </summary>
    public IList<string> GetAssignments(AuthorizationContext authorizationContext)
    {
        var activityToken = GetActivityToken(authorizationContext);
        if (activityToken == null)
            return Array.Empty<string>();

        // A struct token whose Token text is empty is treated as no struct context, so the query
        // covers the plain activity.
        var structToken = !string.IsNullOrEmpty(authorizationContext.StructContext) ? svc.GetStructContextToken(authorizationContext.StructContext) : null;
        if (structToken.HasValue && string.IsNullOrEmpty(structToken.Value.Token))
            structToken = null;
        var permission = new SecurityPermission(activityToken.Value, structToken);

        var assignments = svc.GetAssignments(permission);

        // Subjects whose token yields no sid are left out, so the list can be shorter than svc's
        // assignments.
        return assignments.Select(x => x.SubjectToken.TryExtractSid(out var sid) ? sid : null).Where(x => x != null).ToList();
    }

    /// <summary>
    /// Returns the names of the struct contexts in which the user holds the context's operation, or
    /// an empty list if the operation is unknown or held in none.
    /// </summary>
    public IList<string> GetStructContexts(string userIdentifier, AuthorizationContext authorizationContext)
    {
        var activityToken = GetActivityToken(authorizationContext);
        if (activityToken == null)
            return Array.Empty<string>();

        var subjectToken = GetSubjectToken(userIdentifier);
        var authorization = svc.GetContexts(subjectToken, activityToken.Value);
        if (authorization.StructContexts.Length == 0)
            return Array.Empty<string>();

        return svc.GetStructContextInfos(authorization.StructContexts).Select(x => x.Name).ToList();
    }

    /// <summary>
    /// For each operation the user holds in the subsystem, emits one entry with no struct context,
    /// then one entry per distinct struct context reachable through its groups. Example: groups
    /// pointing at context lists {A,B} and {B,C} give four entries: none, A, B, C.
    /// </summary>
    public IList<PermissionObject> GetSubsystemPermissions(string userIdentifier, string subsystemName)
    {
        var subsystemToken = svc.GetRegisteredSubsystems().FirstOrDefault(x => string.Equals(x.Name, subsystemName, StringComparison.OrdinalIgnoreCase))?.Token;
        if (subsystemToken == null)
            return Array.Empty<PermissionObject>();

        var activitiesDictionary = svc.GetRegisteredActivities(subsystemToken.Value, ActivityType.Operation).ToDictionary(x => x.Token, x => x.Name);

        var subjectToken = GetSubjectToken(userIdentifier);

        var permissionCollection = svc.GetPermissionCollection(ActivityType.Operation, subjectToken, subsystemToken.Value);

        if (permissionCollection.Permissions.Length == 0)
            return Array.Empty<PermissionObject>();

        var permissionContextTokens = permissionCollection.StructContexts.SelectMany(p => p).Distinct().ToArray();
        var permissionContextNames = permissionContextTokens.Length != 0 ?
                                     svc.GetStructContextInfos(permissionContextTokens).ToDictionary(x => x.Token, x => x.Name)
                                     : null;

        // Capacity is an estimate only: e.g. 10 permissions and 15 distinct contexts give 10 ×
        // (int)(3 + 1) = 40.
        var result = new List<PermissionObject>(permissionCollection.Permissions.Length * (int)(0.2 * permissionContextTokens.Length + 1));
        var structContexts = new HashSet<SecurityStructContextToken>();
        foreach (var permission in permissionCollection.Permissions)
        {
            if (!activitiesDictionary.TryGetValue(permission.ActivityToken, out var activityName))
            {
                // Not expected!
                continue;
            }


            // The set is reused for each permission; clearing it keeps contexts from one operation
            // out of the next.
            structContexts.Clear();
            foreach (var group in permission.Groups)
            {
                structContexts.UnionWith(permissionCollection.StructContexts[group.ContextIndex]);
            }


            PermissionObject permissionObject = new Operation
            {
                Subsystem = subsystemName,
                Name = activityName,
                StructContext = null,
            };
            result.Add(permissionObject);

            // permissionContextNames is null only when no context tokens exist, and then no group
            // adds any context, so this loop never reads it.
            foreach (var structContext in structContexts)
            {
                permissionObject = new Operation
                {
                    Subsystem = subsystemName,
                    Name = activityName,
                    StructContext = permissionContextNames.GetValueOrDefault(structContext),
                };
                result.Add(permissionObject);
            }
        }

        return result;
    }

    /// <summary>
    /// Compact form covering roles and operations. Each activity's struct contexts are merged into
    /// one sorted set, and sets that FastSortedSetComparer treats as equal share one list in
    /// StructContextsLists. Permissions point at their list through ContextIndex.
    /// </summary>
    public PermissionCollection GetSubsystemPermissionsRaw(string userIdentifier, string subsystemName)
    {
        var subsystemToken = svc.GetRegisteredSubsystems().FirstOrDefault(x => string.Equals(x.Name, subsystemName, StringComparison.OrdinalIgnoreCase))?.Token;
        if (subsystemToken == null)
            return new PermissionCollection();

        var activitiesDictionary = svc.GetRegisteredActivities(subsystemToken.Value, ActivityType.Role | ActivityType.Operation).ToDictionary(x => x.Token);

        var subjectToken = GetSubjectToken(userIdentifier);

        var permissionCollection = svc.GetPermissionCollection(ActivityType.Operation | ActivityType.Role, subjectToken, subsystemToken.Value);

        if (permissionCollection.Permissions.Length == 0)
            return new PermissionCollection();


        var userStructContexts = new Dictionary<SecurityActivityToken, SortedSet<SecurityStructContextToken>>();
        foreach (var permission in permissionCollection.Permissions)
        {
            // Activities of the permission collection that are not registered for this subsystem
            // are skipped.
            if (!activitiesDictionary.ContainsKey(permission.ActivityToken))
                continue;

            // Several permissions for the same activity merge into one set, so each activity
            // appears at most once in the result.
            var activityStructContexts = userStructContexts.GetOrAdd(permission.ActivityToken, () => new SortedSet<SecurityStructContextToken>());
            foreach (var group in permission.Groups)
            {
                int contextIndex = group.ContextIndex;
                activityStructContexts.UnionWith(permissionCollection.StructContexts[contextIndex]);
            }
        }

        // TryAdd with the current Count numbers sets in first-seen order (0, 1, 2…). A set equal
        // under the comparer to one already present keeps the earlier index.
        var structContextsMap = new Dictionary<SortedSet<SecurityStructContextToken>, int>(FastSortedSetComparer<SecurityStructContextToken>.Instance);
        foreach (var (_, structContextTokens) in userStructContexts)
        {
            structContextsMap.TryAdd(structContextTokens, structContextsMap.Count);
        }

        var permissionContextTokens = structContextsMap.SelectMany(p => p.Key).Distinct().ToArray();
        var permissionContextNames = permissionContextTokens.Length != 0 ?
                                     svc.GetStructContextInfos(permissionContextTokens).ToDictionary(x => x.Token, x => x.Name)
                                     : null;

        var permissions = new UserPermission[userStructContexts.Count];
        int o = 0;
        foreach (var (activityToken, structContextTokens) in userStructContexts)
        {
            var activity = activitiesDictionary[activityToken];
            // The index is narrowed to short to fit ContextIndex.
            var structContextIndex = (short)structContextsMap[structContextTokens];
            permissions[o++] = new()
            {
                Type = activity.Type == "operation" ? 'O' : 'R',
                Name = activity.Name,
                ContextIndex = structContextIndex
            };
        }

        var structContexts = new string[structContextsMap.Count][];
        foreach (var (structContextTokens, index) in structContextsMap)
        {
            // Context tokens without a known name are dropped from the list.
            // permissionContextNames is null only when every set is empty, and then Select never
            // calls it.
            structContexts[index] = structContextTokens.Select(x => permissionContextNames.GetValueOrDefault(x)).Where(x => x != null).ToArray();
        }

        var result = new PermissionCollection
        {
            Permissions = permissions,
            StructContextsLists = structContexts,
        };

        return result;
    }

    /// <summary>
    /// Hands out the provider's current storage token as UTF-8 bytes, the format
    /// UpgradePrimaryStorageToken expects back.
    /// </summary>
    public void GetPrimaryStorageToken(out byte[] storageToken)
    {
        var subsystemToken = svc.GetPrimaryStorageToken();
        storageToken = Encoding.UTF8.GetBytes(subsystemToken.Token);
    }

    /// <summary>
    /// Compares the client's token, decoded from UTF-8, to the provider's current token by ordinal
    /// comparison. A match returns InConform with the same array. Any difference returns
    /// ClientNotConform with the provider's token bytes.
    /// </summary>
    public StorageResult UpgradePrimaryStorageToken(byte[] storageToken, out byte[] newStorageToken)
    {
        PrimaryStorageToken clientDrop = new() { Token = Encoding.UTF8.GetString(storageToken) };
        PrimaryStorageToken serverDrop = svc.GetPrimaryStorageToken();
        if (string.Equals(serverDrop.Token, clientDrop.Token, StringComparison.Ordinal))
        {
            newStorageToken = storageToken;
            return StorageResult.InConform;
        }

        newStorageToken = Encoding.UTF8.GetBytes(serverDrop.Token);
        return StorageResult.ClientNotConform;
    }

    public long GetMetadataVersion()
    {
        return svc.GetMetadataVersion();
    }

    public long GetUsersVersion()
    {
        return svc.GetUsersVersion();
    }

    /// <summary>
    /// The arrays are parallel, indexed like the registry. A subsystem whose token text is not a
    /// whole number gets id 0.
    /// </summary>
    public void GetSubsystems(out string[] names, out long[] ids)
    {
        var subsystems = svc.GetRegisteredSubsystems();
        names = new string[subsystems.Length];
        ids = new long[subsystems.Length];
        for (int o = 0; o < subsystems.Length; o++)
        {
            names[o] = subsystems[o].Name;
            ids[o] = long.TryParse(subsystems[o].Token.Token, out var id) ? id : 0;
        }
    }

    public void GetSubsystems(out string[] names, out int[] ids)
    {
        GetSubsystems(out names, out long[] result);
        // Ids outside the int range become 0, like ids that did not parse.
        ids = Array.ConvertAll(result, x => x is < int.MinValue or > int.MaxValue ? 0 : (int)x);
    }

    /// <summary>
    /// Finds the subsystem whose token text is the decimal id and throws InvalidOperationException
    /// if none matches. ids is parallel to names, with 0 for a name that is not registered or whose
    /// token does not yield a number.
    /// </summary>
    public void GetOperations(long subsystemId, string[] names, out long[] ids)
    {
        var subsystems = svc.GetRegisteredSubsystems();
        var subsystemToken = subsystemId.ToString();
        var subsystem = subsystems.FirstOrDefault(x => string.Equals(x.Token.Token, subsystemToken, StringComparison.Ordinal));
        if (subsystem == null)
            throw new InvalidOperationException("Unknown subsystem");

        // Names are matched exactly (case-sensitive). ToDictionary would reject two registered
        // activities sharing a name.
        var activities = svc.GetRegisteredActivities(subsystem.Token, ActivityType.Operation).Where(x => names.Contains(x.Name)).ToDictionary(x => x.Name, x => x.Token);

        ids = new long[names.Length];
        for (int o = 0; o < names.Length; o++)
        {
            if (!activities.TryGetValue(names[o], out var activity))
                continue;

            // The offset 10 is the length of the "operation:" prefix written by
            // GetActivityToken(long), so only the numeric part is parsed.
            if (long.TryParse(FrameworksOverlapExtensions.TryToSpan(activity.Token, 10), out var id))
                ids[o] = id;
        }
    }

    public void GetOperations(int subsystemId, string[] names, out int[] ids)
    {
        GetOperations((long)subsystemId, names, out long[] result);
        ids = Array.ConvertAll(result, x => x is < int.MinValue or > int.MaxValue ? 0 : (int)x);
    }

    /// <summary>
    /// Looks the subsystem up by name through svc.GetSubsystemToken instead of scanning the
    /// registry. An Undefined token yields two empty arrays.
    /// </summary>
    public void GetOperationPermissions(string subsystem, out string[] names, out long[] ids)
    {
        var subsystemToken = svc.GetSubsystemToken(new SecuritySubsystem() { Name = subsystem });
        if (subsystemToken == SecuritySubsystemToken.Undefined)
        {
            names = Array.Empty<string>();
            ids = Array.Empty<long>();
        }
        else
        {
            var activities = svc.GetRegisteredActivities(subsystemToken, ActivityType.Operation);
            names = new string[activities.Length];
            ids = new long[activities.Length];

            for (int i = 0; i < activities.Length; i++)
            {
                names[i] = activities[i].Name;
                // Activities whose token, past the "operation:" prefix, is not a number get id 0
                // but still appear in names.
                ids[i] = long.TryParse(FrameworksOverlapExtensions.TryToSpan(activities[i].Token.Token, 10), out var id) ? id : 0;
            }
        }
    }

    public void GetOperationPermissions(string subsystem, out string[] names, out int[] ids)
    {
        GetOperationPermissions(subsystem, out names, out long[] result);
        ids = Array.ConvertAll(result, x => x is < int.MinValue or > int.MaxValue ? 0 : (int)x);
    }

    /// <summary>
    /// Checks a numeric permission for a numeric user with no struct context, building both tokens
    /// by the fixed formats.
    /// </summary>
    public bool Authorize(long uid, long permissionId)
    {
        var subjectToken = GetSubjectToken(uid);
        var activityToken = GetActivityToken(permissionId);
        var permission = new SecurityPermission(activityToken, null);
        return svc.Authorize(subjectToken, permission);
    }

    public bool Authorize(long uid, long permissionId, ushort structContext)
    {
        var subjectToken = GetSubjectToken(uid);
        var activityToken = GetActivityToken(permissionId);
        // The struct context code is formatted as four zero-padded digits, e.g. 7 becomes "0007",
        // before being resolved.
        var structContextToken = svc.GetStructContextToken(structContext.ToString("D4"));
        var permission = new SecurityPermission(activityToken, structContextToken);
        return svc.Authorize(subjectToken, permission);
    }

    /// <summary>
    /// Returns svc's overall result and, through structContexts, the contexts in which it holds.
    /// Each context name is parsed as a ushort, so a non-numeric name throws.
    /// </summary>
    public bool Authorize(long uid, long permissionId, out ushort[] structContexts)
    {
        var subjectToken = GetSubjectToken(uid);
        var activityToken = GetActivityToken(permissionId);
        var authorization = svc.GetContexts(subjectToken, activityToken);
        structContexts = authorization.StructContexts.Length != 0 ?
                         svc.GetStructContextInfos(authorization.StructContexts).Select(x => ushort.Parse(x.Name)).ToArray()
                         : Array.Empty<ushort>();

        return authorization.AuthorizationResult;
    }

    /// <summary>
    /// Subjects whose token yields no user id and sid are skipped. The three lists grow together,
    /// so a version stays aligned with its id and sid. The provider's cookie text travels to the
    /// caller as UTF-8 bytes.
    /// </summary>
    public UsersResponse2 GetUsersFirstPage2(long minVersion, long maxVersion, int pageSize)
    {
        var page = svc.GetUsersFirstPage(minVersion, maxVersion, pageSize);
        var predictedCapacity = page.Subjects.Length;
        var versions = new List<long>(predictedCapacity);
        var ids = new List<long>(predictedCapacity);
        var sids = new List<string>(predictedCapacity);
        for (int i = 0; i < page.Subjects.Length; i++)
        {
            var subjectToken = page.Subjects[i];
            if (!subjectToken.TryExtractUserIdAndSid(out var userId, out var sid))
                continue;

            versions.Add(page.Versions[i]);
            ids.Add(userId);
            sids.Add(sid);
        }

        var result = new UsersResponse2
        {
            Cookie = page.Cookie != null ? new UsersRequestCookie { Data = Encoding.UTF8.GetBytes(page.Cookie), } : null,
            Success = page.Success,
            Versions = versions.ToArray(),
            Ids = ids.ToArray(),
            Sids = sids.ToArray(),
        };

        return result;
    }

    public UsersResponse GetUsersFirstPage(long minVersion, long maxVersion, int pageSize)
    {
        var page = svc.GetUsersFirstPage(minVersion, maxVersion, pageSize);
        var predictedCapacity = page.Subjects.Length;
        var versions = new List<long>(predictedCapacity);
        var ids = new List<int>(predictedCapacity);
        var sids = new List<string>(predictedCapacity);
        for (int i = 0; i < page.Subjects.Length; i++)
        {
            var subjectToken = page.Subjects[i];
            if (!subjectToken.TryExtractUserIdAndSid(out var userId, out var sid))
                continue;

            // The int-based response also drops users whose id does not fit in an int.
            if (userId is < int.MinValue or > int.MaxValue)
                continue;

            versions.Add(page.Versions[i]);
            ids.Add((int)userId);
            sids.Add(sid);
        }

        var result = new UsersResponse
        {
            Cookie = page.Cookie != null ? new UsersRequestCookie { Data = Encoding.UTF8.GetBytes(page.Cookie), } : null,
            Success = page.Success,
            Versions = versions.ToArray(),
            Ids = ids.ToArray(),
            Sids = sids.ToArray(),
        };

        return result;
    }

    public UsersResponse2 GetUsersNextPage2(UsersRequestCookie cookie)
    {
        // The cookie bytes are decoded back into the text that GetUsersFirstPage or a previous
        // next page handed out.
        var page = svc.GetUsersNextPage(Encoding.UTF8.GetString(cookie.Data));

        var predictedCapacity = page.Subjects.Length;
        var versions = new List<long>(predictedCapacity);
        var ids = new List<long>(predictedCapacity);
        var sids = new List<string>(predictedCapacity);
        for (int i = 0; i < page.Subjects.Length; i++)
        {
            var subjectToken = page.Subjects[i];
            if (!subjectToken.TryExtractUserIdAndSid(out var userId, out var sid))
                continue;

            versions.Add(page.Versions[i]);
            ids.Add(userId);
            sids.Add(sid);
        }

        var result = new UsersResponse2
        {
            Cookie = page.Cookie != null && ids.Count != 0 ? new UsersRequestCookie { Data = Encoding.UTF8.GetBytes(page.Cookie), } : null,
            Success = page.Success,
            Versions = versions.ToArray(),
            Ids = ids.ToArray(),
            Sids = sids.ToArray(),
        };

        return result;
    }

    public UsersResponse GetUsersNextPage(UsersRequestCookie cookie)
    {
        var page = svc.GetUsersNextPage(Encoding.UTF8.GetString(cookie.Data));
        var predictedCapacity = page.Subjects.Length;
        var versions = new List<long>(predictedCapacity);
        var ids = new List<int>(predictedCapacity);
        var sids = new List<string>(predictedCapacity);
        for (int i = 0; i < page.Subjects.Length; i++)
        {
            var subjectToken = page.Subjects[i];
            if (!subjectToken.TryExtractUserIdAndSid(out var userId, out var sid))
                continue;

            if (userId is < int.MinValue or > int.MaxValue)
                continue;

            versions.Add(page.Versions[i]);
            ids.Add((int)userId);
            sids.Add(sid);
        }

        var result = new UsersResponse
        {
            Cookie = page.Cookie != null && ids.Count != 0 ? new UsersRequestCookie { Data = Encoding.UTF8.GetBytes(page.Cookie), } : null,
            Success = page.Success,
            Versions = versions.ToArray(),
            Ids = ids.ToArray(),
            Sids = sids.ToArray(),
        };

        return result;
    }

    /// <summary>
    /// utid is the provider's version number for this user. If the sid's subject token yields no
    /// user id, both outputs are 0.
    /// </summary>
    public void GetUser(string sid, out long userId, out long utid)
    {
        var subjectToken = svc.GetSubjectToken(sid);

        if (!subjectToken.TryExtractUserId(out userId))
        {
            utid = 0;
            userId = 0;
            return;
        }

        utid = svc.GetUserVersion(subjectToken.Token);
    }

    public void GetUser(string sid, out int userId, out long utid)
    {
        GetUser(sid, out long longUserId, out utid);
        // A user id outside the int range gives 0 for both the id and utid, the same as an unknown
        // user.
        if (longUserId is >= int.MinValue and <= int.MaxValue)
        {
            userId = (int)longUserId;
        }
        else
        {
            userId = 0;
            utid = 0;
        }
    }

    /// <summary>
    /// Ids come from an atomic increment, so the first group is 1 and concurrent callers get
    /// distinct ids. leasingTime and description are not used, and no permission id is ever
    /// reported invalid.
    /// </summary>
    public PermissionGroupResult CreatePermissionGroup(long[] permissionIds, int leasingTime, string description, out long groupId, out long[] invalidPermissionIds)
    {
        groupId = Interlocked.Increment(ref groupIdCounter);
        permissionGroups.AddOrUpdate(groupId, permissionIds, (_, _) => permissionIds);
        invalidPermissionIds = Array.Empty<long>();
        return PermissionGroupResult.Success;
    }

    public PermissionGroupResult CreatePermissionGroup(int[] permissionIds, int leasingTime, string description, out long groupId, out int[] invalidPermissionIds)
    {
        // Widening int to long cannot lose values, so this overload also never reports invalid
        // ids.
        var longPermissionIds = Array.ConvertAll(permissionIds, x => (long)x);
        var result = CreatePermissionGroup(longPermissionIds, leasingTime, description, out groupId, out long[] _);
        invalidPermissionIds = Array.Empty<int>();
        return result;
    }

    /// <summary>
    /// Returns Success whether or not the id existed.
    /// </summary>
    public PermissionGroupResult DeletePermissionGroup(long groupId)
    {
        permissionGroups.TryRemove(groupId, out _);
        return PermissionGroupResult.Success;
    }

    /// <summary>
    /// Returns InvalidId with empty outputs for an unknown group. Otherwise one bulk call checks
    /// every listed user against every permission of the group.
    /// </summary>
    public PermissionGroupResult GetUsersByPermissionGroup(long[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo2[] permissions, out long[] invalidUserIds)
    {
        invalidUserIds = Array.Empty<long>();
        if (!permissionGroups.TryGetValue(groupId, out var permissionIds))
        {
            structContexts = Array.Empty<StructContextList>();
            permissions = Array.Empty<UserPermissionInfo2>();
            return PermissionGroupResult.InvalidId;
        }

        // Numeric ids become tokens by the fixed formats ("C-{uid}", "operation:{id}"), matching
        // the prefixes stripped when parsing the answer.
        var subjectTokens = userIds.Select(GetSubjectToken).ToArray();
        var activityTokens = permissionIds.Select(x => new SecurityPermission(GetActivityToken(x))).ToArray();
        var authorization = svc.BulkAuthorize(subjectTokens, activityTokens);

        // Each struct context list from the bulk answer is resolved to names, and each name is
        // parsed as a ushort code; a non-numeric name throws.
        structContexts = authorization.StructContextLists.Select(x => svc.GetStructContextInfos(x.Select(sc => new SecurityStructContextToken(sc)).ToArray()).Select(a => ushort.Parse(a.Name)).ToArray())
                                                          .Select(x => new StructContextList { Contexts = x, })
                                                          .ToArray();
        // The offset 2 skips the "C-" prefix of the subject token before parsing the user id.
        invalidUserIds = authorization.UnknownSubjects.Select(x => long.Parse(FrameworksOverlapExtensions.TryToSpan(x, 2))).ToArray();
        // Each subject's activity tokens are parsed back into permission ids past the "operation:"
        // prefix. StructContextIndices are passed through and refer to positions in
        // structContexts.
        permissions = authorization.SubjectPermissions.Select(x => new UserPermissionInfo2
        {
            PermissionIds = x.Activities.Select(p => long.Parse(FrameworksOverlapExtensions.TryToSpan(p, 10))).ToArray(),
            StructContextIndices = x.StructContextIndexes,
            UserId = long.Parse(FrameworksOverlapExtensions.TryToSpan(x.Subject, 2)),
            Utid = x.ChangeNumber,
        }).ToArray();

        return PermissionGroupResult.Success;
    }

    public PermissionGroupResult GetUsersByPermissionGroup(int[] userIds, long groupId, out StructContextList[] structContexts, out UserPermissionInfo[] permissions, out int[] invalidUserIds)
    {
        // Delegates to the long overload. Invalid user ids and UserId are narrowed with plain
        // casts, while permission ids outside the int range become 0.
        var result = GetUsersByPermissionGroup(userIds.Select(x => (long)x).ToArray(), groupId, out structContexts, out UserPermissionInfo2[] temp, out long[] longInvalidUserIds);
        invalidUserIds = longInvalidUserIds.Select(x => (int)x).ToArray();
        permissions = temp.Select(x => new UserPermissionInfo
        {
            PermissionIds = Array.ConvertAll(x.PermissionIds, a => a is < int.MinValue or > int.MaxValue ? 0 : (int)a),
            StructContextIndices = x.StructContextIndices,
            UserId = (int)x.UserId,
            Utid = x.Utid,
        }).ToArray();

        return result;
    }
}
