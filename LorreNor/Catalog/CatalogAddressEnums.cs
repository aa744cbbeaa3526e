/*
 * Defines the enumerations that describe catalog addresses: error positions within an address,
 * parse result codes, supported schemes, segment types and Uri segment indices.
 */
using System;

namespace LorreNor.Catalog
{
    /// <summary>
    /// Позиция элемента адреса каталога, в которой обнаружена ошибка.
    /// </summary>
    public enum CatalogAddressItemErrorPosition
    {
        /// <summary>
        /// Positions run from 0 to 7 and include DeploymentRole and DeploymentVersion, which
        /// CatalogAddressSegmentType does not have.
        /// </summary>
        Schema = 0,

        Catalog = 1,

        DeploymentRole = 2,

        DeploymentVersion = 3,

        Domain = 4,

        Group = 5,

        Item = 6,

        Query = 7,

        /// <summary>
        /// Has the same value as Query, the highest position, so an Enum name lookup for 7 may
        /// return either name.
        /// </summary>
        MaxErrorCount = 7,
    }

    /// <summary>
    /// Результат разбора адреса каталога.
    /// </summary>
    public enum CatalogAddressParseCode
    {
        /// <summary>
        /// Undefined is 0, which is the default of an unassigned value; Success is 1.
        /// </summary>
        Undefined = 0,

        Success = 1,

        EmptyPath = 2,

        InterruptedBySlash = 3,

        InvalidSchemaSymbol = 4,

        InvalidDeploymentVesionFormat = 5,

        InvalidGroupNameFormat = 6,

        InvalidDomainNameFormat = 7,

        InvalidItemNameFormat = 8,

        LostSlashAfterSchema = 9,

        ManySlashSuccession = 10,

        DemandedSegmentNotFound = 11,

        ViolatedEntireCatalogNameFormat = 12,

        ParserError = 13,

        CouldNotSlashStarted = 14,

        FilterNotFoundInQueryFilter = 15,

        InvalidSymbolInPropertyNameInQueryFilter = 16,

        DuplicatePropertyNameInQueryFilter = 17,

        InvalidPropertyNameInQueryFilter = 18,

        NameValueSeparatorInQueryFilterNotFound = 19,

        UndefinedValueInQueryFilter = 20,

        InvalidValueQuoteBalanceInQueryFilter = 21,

        InvalidTypeFilterValueInQueryFilter = 22,
    }

    /// <summary>
    /// Поддерживаемые схемы адреса каталога.
    /// </summary>
    public enum CatalogAddressSchemas
    {
        LogicalCatalog = 0,
    }

    /// <summary>
    /// Тип сегмента адреса каталога.
    /// </summary>
    public enum CatalogAddressSegmentType
    {
        /// <summary>
        /// Undefined sits at -1, outside the 0 to 5 range of the defined segments.
        /// </summary>
        Undefined = -1,

        Schema = 0,

        Catalog = 1,

        Domain = 2,

        Group = 3,

        Item = 4,

        Query = 5,
    }

    /// <summary>
    /// Сегменты Uri адреса каталога.
    /// </summary>
    public enum CatalogUriSegments
    {
        Schema = 0,

        Catalog = 1,

        Domain = 2,

        Group = 3,

        Item = 4,

        /// <summary>
        /// FullPath is -1, outside the 0 to 4 indices of the single segments.
        /// </summary>
        FullPath = -1,
    }
}
