using System;
using System.Diagnostics.Contracts;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Represents the reason of catalog searching faulted
    /// </summary>
    [Flags]
    public enum CatalogSearchFailureReason
    {
        /// <summary>
        /// Flags, so several reasons can be reported at once.
        /// </summary>
        None = 0x0000,

        /// <summary>
        /// Part of address was ambigous to find related part of catalog.
        /// </summary>
        RoleOrVersionNotFound = 0x0001,

        CatalogNotFound = 0x0002,

        DomainNotFound = 0x0004,

        GroupNotFound = 0x0008,

        ItemTypeNotFound = 0x0010,

        GroupItemTypeConflict = 0x0020,

        UnsupportedFilterNames = 0x0040,

        InvalidFilterValuesFormat = 0x0080,

        /// <summary>
        /// Not part of PartNotFound; it is a failure of the infrastructure, not a lookup miss.
        /// </summary>
        InfrastructureException = 0x0100,

        /// <summary>
        /// Common catalog search result error
        /// </summary>
        PartNotFound = CatalogNotFound | DomainNotFound | GroupNotFound | ItemTypeNotFound | RoleOrVersionNotFound,
    }
}
