/*
 * Supplies the application-specific hooks of InventoryWriter for both XML documents it builds: the
 * variables definitions document and the application inventory document. Each gets an
 * "application" root, started with the declaration settings and the fixed declaration name
 * "application.dec.xml" and closed with EndApplication. The definitions root carries the
 * application id, which SetId can later overwrite, while the inventory root carries the
 * CBuildSourceFilePath and the algorithm version.
 */
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory;

/// <summary>
/// Представляет функциональность для создания инвентаря файлов приложения.
/// </summary>
internal sealed class ApplicationInventoryWriter : InventoryWriter {
    /// <summary>
    /// Public, so other code can use the same name that GetInventoryFileName returns.
    /// </summary>
    public const string ApplicationInventoryFileName = "application.inv.xml";

    private readonly ApplicationPathInventory applicationPathInventory;

    /// <summary>
    /// Stored as given, with no check, and written as the inventoryAlgorithmVersion attribute of
    /// the inventory root.
    /// </summary>
    private readonly string algorithmsVersion;

    /// <summary>
    /// Конструктор ApplicationInventoryWriter.
    /// </summary>
    /// <param name="applicationPathInventory">Информация о каталогах и файлах приложения.</param>
    /// <param name="alertAggregator">Агрегатор сигналов.</param>
    /// <param name="parentLogContext">Родительский контекст журнала.</param>
    /// <param name="algorithmsVersion">Версия алгоритмов инвентаризации.</param>
    public ApplicationInventoryWriter(ApplicationPathInventory applicationPathInventory,
        AlertAggregator alertAggregator,
        ISharedConfigLogContext parentLogContext, string algorithmsVersion) :
        base(alertAggregator, parentLogContext) {
        this.applicationPathInventory = applicationPathInventory;
        this.algorithmsVersion = algorithmsVersion;
    }

    protected override void BuildVariablesDefsXml_StartRootTag(VariablesDefsXmlWriter variablesWriter) {
        var settings = applicationPathInventory.ApplicationDeclaration.ApplicationSettings;

        variablesWriter.StartApplication("application", settings, "application.dec.xml");
    }

    protected override void BuildVariablesDefsXml_WriteInventoryRootAttributes(VariablesDefsXmlWriter variablesWriter) {
        variablesWriter.WriteInventoryElementAttribute("id", applicationPathInventory.ApplicationId);
    }

    protected override void BuildVariablesDefsXml_EndRootTag(VariablesDefsXmlWriter variablesWriter) {
        variablesWriter.EndApplication();
    }

    /// <summary>
    /// Edits the definitions document in place. The XPath "//inventory" matches elements at any
    /// depth, but only the first match has its id replaced. If nothing matches, the document is
    /// left unchanged.
    /// </summary>
    public override void SetId(string id) {
        var xmlDef = VariablesDefsXmlDocument;
        var nodeList = xmlDef.SelectNodes("//inventory");

        if (nodeList.Count > 0) {
            var x = nodeList[0];
            var attributes = x.Attributes;
            var id_attr = attributes.GetNamedItem("id");
            id_attr.Value = id;
        }
    }

    /// <summary>
    /// Unlike the definitions root, this root gets no id: it records the build source path and
    /// which algorithm version produced the inventory.
    /// </summary>
    protected override void
        BuildApplicationInventoryXml_WriteApplicationInventoryXmlRootElementAttributes(ApplicationInventoryXmlWriter
            applicationInventoryWriter) {
        applicationInventoryWriter.WriteInventoryElementAttribute("cBuildSourceAbsolutePath",
            applicationPathInventory.CBuildSourceFilePath);
        applicationInventoryWriter.WriteInventoryElementAttribute("inventoryAlgorithmVersion", algorithmsVersion);
    }

    /// <summary>
    /// Mirrors BuildVariablesDefsXml_StartRootTag with the same settings and declaration name, so
    /// both documents open with matching roots.
    /// </summary>
    protected override void BuildApplicationInventoryXml_StartRootElement(
        ApplicationInventoryXmlWriter applicationInventoryWriter) {
        var settings = applicationPathInventory.ApplicationDeclaration.ApplicationSettings;

        applicationInventoryWriter.StartApplication("application", settings, "application.dec.xml");
    }

    protected override void
        BuildApplicationInventoryXml_EndRootElement(ApplicationInventoryXmlWriter applicationInventoryWriter) {
        applicationInventoryWriter.EndApplication();
    }

    /// <summary>
    /// Возвращает имя файла инвентаря.
    /// </summary>
    /// <returns>Имя файла инвентаря.</returns>
    public override string GetInventoryFileName() {
        return ApplicationInventoryFileName;
    }

    protected override IPathInventory PathInventory => applicationPathInventory;
}
