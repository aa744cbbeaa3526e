/*
 * Fills the same InventoryWriter hooks as the application writer, but for an extension. Both roots
 * are named "extension" and use the extension declaration settings, and the declaration name is
 * taken from the declaration's file path rather than being fixed. The definitions root gets no
 * attributes and SetId does nothing, so no id is stored. The inventory root records only the
 * extension timestamp, and output goes to "extension.inv.xml".
 */
using System.IO;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory;

/// <summary>
/// Представляет класс для создания инвентаря расширения.
/// </summary>
internal sealed class ExtensionInventoryWriter : InventoryWriter {
    private readonly ExtensionPathInventory extensionPathInventory;

    /// <summary>
    /// Конструктор ExtensionInventoryWriter.
    /// </summary>
    /// <param name="extensionPathInventory">Информация о каталогах и файлах расширения.</param>
    /// <param name="alertAggregator">Агрегатор сигналов.</param>
    /// <param name="parentLogContext">Родительский контекст журнала.</param>
    public ExtensionInventoryWriter(ExtensionPathInventory extensionPathInventory,
        AlertAggregator alertAggregator,
        ISharedConfigLogContext parentLogContext) :
        base(alertAggregator, parentLogContext) {
        this.extensionPathInventory = extensionPathInventory;
    }

    public override string GetInventoryFileName() {
        return "extension.inv.xml";
    }

    protected override IPathInventory PathInventory => extensionPathInventory;

    protected override void BuildVariablesDefsXml_StartRootTag(VariablesDefsXmlWriter variablesWriter) {
        var settings = extensionPathInventory.ExtensionDeclaration.ExtensionDeclarationSettings;
        // Path.GetFileName keeps only the last path segment, for example "dir/my.dec.xml" becomes
        // "my.dec.xml".
        variablesWriter.StartApplication("extension", settings,
            Path.GetFileName(extensionPathInventory.ExtensionDeclaration.FilePath));
    }

    /// <summary>
    /// Left empty, so the extension definitions root carries no id attribute.
    /// </summary>
    protected override void
        BuildVariablesDefsXml_WriteInventoryRootAttributes(VariablesDefsXmlWriter variablesWriter) { }

    protected override void BuildVariablesDefsXml_EndRootTag(VariablesDefsXmlWriter variablesWriter) {
        variablesWriter.EndExtension();
    }

    /// <summary>
    /// Does nothing, because the extension definitions document has no id attribute to replace.
    /// </summary>
    public override void SetId(string id) { }

    protected override void
        BuildApplicationInventoryXml_WriteApplicationInventoryXmlRootElementAttributes(
            ApplicationInventoryXmlWriter applicationInventoryWriter) {
        // The timestamp is written with its type's default ToString, so the attribute text follows
        // that default formatting.
        applicationInventoryWriter.WriteInventoryElementAttribute("timestamp",
            extensionPathInventory.Timestamp.ToString());
    }

    protected override void BuildApplicationInventoryXml_StartRootElement(
        ApplicationInventoryXmlWriter applicationInventoryWriter) {
        var settings = extensionPathInventory.ExtensionDeclaration.ExtensionDeclarationSettings;
        applicationInventoryWriter.StartApplication("extension", settings,
            Path.GetFileName(extensionPathInventory.ExtensionDeclaration.FilePath));
    }

    protected override void
        BuildApplicationInventoryXml_EndRootElement(ApplicationInventoryXmlWriter applicationInventoryWriter) {
        applicationInventoryWriter.EndExtension();
    }
}
