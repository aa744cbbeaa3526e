/*
 * Immutable description of a trigger: its name, batch, catalog, domain and catalog address. It
 * also holds the type that TriggerProxy scans for action methods and resolves from services. No
 * argument is validated, so any of them may be null.
 */
using System;
using LorreNor.Catalog;

namespace LorreNor.GenericPlatform.Automation;

internal class TriggerDescriptor
{
    public TriggerDescriptor(string name, string batchName, Type correspondingType, string catalogName, string domainName, CatalogAddress catalogAddress)
    {
        Name = name;
        BatchName = batchName;
        CorrespondingType = correspondingType;
        CatalogName = catalogName;
        DomainName = domainName;
        CatalogAddress = catalogAddress;
    }

    public string Name { get; }
    public string BatchName { get; }
    public string CatalogName { get; }
    public string DomainName { get; }
    public CatalogAddress CatalogAddress { get; }
    public Type CorrespondingType { get; }
}
