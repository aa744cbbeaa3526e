/*
 * Plain property bags that the JSON serializer writes as request bodies and fills from response
 * bodies. Every request type inherits StorageTokenTransportRequest, so each body carries the
 * storage token. Every response type inherits TransportResponse, so each reply carries a
 * StorageResult status beside its payload. Serializer writes by runtime type, so inherited and
 * derived properties go out as one object, and it binds names case-insensitively on reading. The
 * types hold no logic, and since no naming policy is applied, their property names are the JSON
 * keys.
 */
using System;

namespace LanneTra.Security.Authorization
{
    // Тела запросов и ответов старого HTTP-контракта ЦСУД (JSON).

    internal class StorageTokenTransportRequest
    {
        /// <summary>
        /// Sent with every request; renaming the property renames the JSON key.
        /// </summary>
        public byte[] StorageToken { get; set; }
    }

    internal class TransportResponse
    {
        /// <summary>
        /// Per-call status read from each reply; a key in another letter case still binds.
        /// </summary>
        public StorageResult Status { get; set; }
    }

    internal sealed class StorageTokenTransportResponse : TransportResponse
    {
        /// <summary>
        /// Token returned in the reply alongside Status.
        /// </summary>
        public byte[] StorageToken { get; set; }
    }

    internal sealed class Permission
    {
        public string Subsystem { get; set; }
        public string Operation { get; set; }
        /// <summary>
        /// A string here, while PermissionById and AssignmentsTransportRequest carry the context as
        /// an int with -1 for none.
        /// </summary>
        public string StructureContext { get; set; }
    }

    internal sealed class PermissionById
    {
        public int PermissionId { get; set; }
        /// <summary>-1 - без структурного контекста.</summary>
        public int StructContext { get; set; }
    }

    internal sealed class AuthorizeTransportRequest : StorageTokenTransportRequest
    {
        public string User { get; set; }
        /// <summary>
        /// An array, so one request can check several permissions for the same user.
        /// </summary>
        public Permission[] Permissions { get; set; }
    }

    internal sealed class AuthorizeByIdTransportRequest : StorageTokenTransportRequest
    {
        public int Uid { get; set; }
        /// <summary>
        /// The id-based form of the same batch: one numeric user and several permission-and-context
        /// pairs.
        /// </summary>
        public PermissionById[] Permissions { get; set; }
    }

    internal sealed class AuthorizeTransportResponse : TransportResponse
    {
        public AuthorizationResult[] Results { get; set; }
    }

    internal sealed class StructContextTransportRequest : StorageTokenTransportRequest
    {
        public string User { get; set; }
        public string Subsystem { get; set; }
        public string Operation { get; set; }
    }

    internal sealed class StructContextByIdTransportRequest : StorageTokenTransportRequest
    {
        public int Uid { get; set; }
        public int PermissionId { get; set; }
    }

    internal sealed class StructContextTransportResponse : TransportResponse
    {
        public ushort[] StructContexts { get; set; }
        /// <summary>
        /// One overall result sent beside the list of structural contexts.
        /// </summary>
        public AuthorizationResult Result { get; set; }
    }

    internal sealed class UserPermissionsTransportRequest : StorageTokenTransportRequest
    {
        public string User { get; set; }
        public string Subsystem { get; set; }
    }

    internal sealed class UserPermissionsTransportResponse : TransportResponse
    {
        public StructContextList[] StructContexts { get; set; }
        public UserPermission[] Permissions { get; set; }
    }

    internal sealed class AssignmentsTransportRequest : StorageTokenTransportRequest
    {
        public string Subsystem { get; set; }
        public string Operation { get; set; }
        /// <summary>-1 - без структурного контекста.</summary>
        public int StructContext { get; set; }
    }

    internal sealed class AssignmentsTransportResponse : TransportResponse
    {
        public SidCollection[] UserCollection { get; set; }
    }

    internal sealed class MetadataVersionTransportResponse : TransportResponse
    {
        /// <summary>
        /// Two versions come back in one reply.
        /// </summary>
        public long Mtid { get; set; }
        public long Utid { get; set; }
    }

    internal sealed class SubsystemsTransportResponse : TransportResponse
    {
        public string[] Names { get; set; }
        public int[] Ids { get; set; }
    }

    internal sealed class OperationIdsTransportRequest : StorageTokenTransportRequest
    {
        public int SubsystemId { get; set; }
        /// <summary>
        /// Names to resolve to ids within the subsystem given by SubsystemId.
        /// </summary>
        public string[] Names { get; set; }
    }

    internal sealed class OperationIdsTransportResponse : TransportResponse
    {
        public int[] Ids { get; set; }
    }

    internal sealed class SubsystemPermissionTransportRequest : StorageTokenTransportRequest
    {
        public string Subsystem { get; set; }
    }

    internal sealed class SubsystemPermissionTransportResponse : TransportResponse
    {
        public string[] Names { get; set; }
        public int[] Ids { get; set; }
    }

    internal sealed class UsersFirstPageTransportRequest : StorageTokenTransportRequest
    {
        /// <summary>
        /// The version range and page size go only in the first-page request; later pages send the
        /// cookie in UsersTransportRequest instead.
        /// </summary>
        public long MinVersion { get; set; }
        public long MaxVersion { get; set; }
        public int PageSize { get; set; }
    }

    internal sealed class UsersTransportRequest : StorageTokenTransportRequest
    {
        /// <summary>
        /// Cookie taken from the previous UsersResponse, used to ask for the next page.
        /// </summary>
        public UsersRequestCookie Cookie { get; set; }
    }

    internal sealed class UsersTransportResponse : TransportResponse
    {
        public UsersResponse Response { get; set; }
    }

    internal sealed class UsersIdTransportRequest : StorageTokenTransportRequest
    {
        public string User { get; set; }
    }

    internal sealed class UsersIdTransportResponse : TransportResponse
    {
        public int UserId { get; set; }
        public long Utid { get; set; }
    }

    internal sealed class CreatePermissionGroupTransportRequest : StorageTokenTransportRequest
    {
        public int[] PermissionIds { get; set; }
        public int LeasingTime { get; set; }
        public string Description { get; set; }
    }

    internal sealed class CreatePermissionGroupTransportResponse : TransportResponse
    {
        public long GroupId { get; set; }
        public int[] InvalidPermissionIds { get; set; }
        /// <summary>
        /// Group-level result separate from the inherited Status, so one reply can carry both a
        /// storage status and a group result.
        /// </summary>
        public PermissionGroupResult Result { get; set; }
    }

    internal sealed class DeletePermissionGroupTransportRequest : StorageTokenTransportRequest
    {
        public long GroupId { get; set; }
    }

    internal sealed class DeletePermissionGroupTransportResponse : TransportResponse
    {
        public PermissionGroupResult Result { get; set; }
    }

    internal sealed class UsersByPermissionGroupTransportRequest : StorageTokenTransportRequest
    {
        public int[] UserIds { get; set; }
        public long GroupId { get; set; }
    }

    internal sealed class UsersByPermissionGroupTransportResponse : TransportResponse
    {
        public StructContextList[] StructContexts { get; set; }
        public UserPermissionInfo[] Permissions { get; set; }
        public int[] InvalidUserIds { get; set; }
        /// <summary>
        /// As in the create reply, this result is separate from the inherited storage Status.
        /// </summary>
        public PermissionGroupResult Result { get; set; }
    }
}
