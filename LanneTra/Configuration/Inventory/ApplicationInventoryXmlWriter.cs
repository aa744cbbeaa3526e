using System.IO;

namespace LanneTra.Configuration.Inventory;

/// <summary>
/// ApplicationInventoryXmlWriter.
/// Сформировать файл application.inv.xml
/// </summary>
internal sealed class ApplicationInventoryXmlWriter : VariablesDefsXmlWriter {
    /// <summary>
    /// Начать выполнять запись в файл application.inv.xml сигналов, сформированных в процессе обработки инвентаря
    /// </summary>
    /// @startuml
    /// Note over InventoryWriter: StartAlerts
    /// Note over InventoryWriter,XmlDoc: Записать в элемент XML - alerts
    /// Note over InventoryWriter: WriteAlert
    /// Note over InventoryWriter,XmlDoc: Записать в элемент XML - alert
    /// Note over InventoryWriter: EndAlerts
    /// @enduml
    public void StartAlerts() {
        // The alerts container begins on a new line. The templates and template containers do not.
        var alertsElement = CreateElement("alerts");
        StartContainer(alertsElement, insertFirst: true);
    }

    /// <summary>
    /// Записать сигнал в файл application.inv.xml
    /// </summary>
    /// <param name="alertMessage">сигнал</param>
    public void WriteAlert(AlertMessage alertMessage) {
        var alertElement = CreateElement("alert");
        // The element is appended before its attributes are added, so it lands in the currently
        // open container.
        AppendChild(alertElement);

        var kindAttr = CreateAttribute("type");
        kindAttr.Value = alertMessage.AlertKind.ToString();
        alertElement.Attributes.Append(kindAttr);

        // Blank messages and paths are left out entirely rather than written as empty attributes.
        if (alertMessage.Message != null && !string.IsNullOrWhiteSpace(alertMessage.Message)) {
            var messageAttr = CreateAttribute("message");
            messageAttr.Value = alertMessage.Message;
            alertElement.Attributes.Append(messageAttr);
        }

        if (alertMessage.Path != null && !string.IsNullOrWhiteSpace(alertMessage.Path)) {
            var pathAttr = CreateAttribute("path");
            pathAttr.Value = alertMessage.Path;
            alertElement.Attributes.Append(pathAttr);
        }

        // Line and position are written only together, and only when position information exists.
        if (alertMessage.FilePositionInfo != null) {
            var lineAttr = CreateAttribute("line");
            lineAttr.Value = alertMessage.FilePositionInfo.Line.ToString();
            alertElement.Attributes.Append(lineAttr);

            var positionAttr = CreateAttribute("position");
            positionAttr.Value = alertMessage.FilePositionInfo.Position.ToString();
            alertElement.Attributes.Append(positionAttr);
        }
    }

    /// <summary>
    /// Завершить выполнять запись сигналов в файл application.inv.xml
    /// </summary>
    public void EndAlerts() {
        EndContainer("alerts");
    }

    public void StartTemplates() {
        // Пишем факт наличия шаблонов
        var templatesElement = CreateElement("templates");
        StartContainer(templatesElement, insertFirst: false);
    }

    public void EndTemplates() {
        EndContainer("templates");
    }

    public void StartTemplate(TemplateInventory templateInventory) {
        // Начинаем элемент шаблона
        var templateElement = CreateElement("template");
        StartContainer(templateElement, insertFirst: false);

        // Наименование файла шаблона
        var nameAttr = CreateAttribute("name");
        nameAttr.Value = templateInventory.VirtualFile.Name;
        templateElement.Attributes.Append(nameAttr);

        // Относительный путь в каталоге root-userapp, пишется явно для будущего выбора механизмом генерации
        var pathAttr = CreateAttribute("relative");
        // On Unix the relative path is normalized before writing. On other platforms the stored
        // value is written as is.
        var val = templateInventory.GetParentRelativePath();
        if (Path.DirectorySeparatorChar == '/') {
            val = PathUtility.NormalizeUnixPath(val);
        }

        pathAttr.Value = val;
        templateElement.Attributes.Append(pathAttr);

        // Идентификатор
        var idAttr = CreateAttribute("id");
        idAttr.Value = templateInventory.TemplateId.ToString();
        templateElement.Attributes.Append(idAttr);

        // Процессор
        var processorAttr = CreateAttribute("processor");
        processorAttr.Value = templateInventory.ProcessorName;
        templateElement.Attributes.Append(processorAttr);

        // Hash по содержимому файла для идентификации факта его обновления, синхронизации
        var hashAttr = CreateAttribute("hk");
        hashAttr.Value = templateInventory.Sha256Base64Hash;
        templateElement.Attributes.Append(hashAttr);
    }

    public void EndTemplate() {
        // Заканчиваем вывод в inv файл
        EndContainer("template");
    }

    /// <summary>
    /// A variable is written as an empty "var" element inside the currently open template
    /// container, so calls must come between StartTemplate and EndTemplate.
    /// </summary>
    public void WriteTemplateVariable(FoundVariable templateVariable) {
        // Начинаем вывод в inv файл
        var elementVar = CreateElement("var");
        AppendChild(elementVar);

        // Выводим значение переменной в attr
        var nameAttr = CreateAttribute("name");
        nameAttr.Value = templateVariable.VariableName;
        elementVar.Attributes.Append(nameAttr);

        var lineAttr = CreateAttribute("line");
        lineAttr.Value = templateVariable.LinePosition.ToString();
        elementVar.Attributes.Append(lineAttr);

        var startAttr = CreateAttribute("start");
        startAttr.Value = templateVariable.StartPosition.ToString();
        elementVar.Attributes.Append(startAttr);

        // The placeholder length is written separately from the expression. The text to replace
        // can therefore differ in length from the expression it holds.
        var lengthAttr = CreateAttribute("placeHolderLength");
        lengthAttr.Value = templateVariable.PlaceholderLength.ToString();
        elementVar.Attributes.Append(lengthAttr);

        var exprAttr = CreateAttribute("expr");
        exprAttr.Value = templateVariable.VariableExpression;
        elementVar.Attributes.Append(exprAttr);
    }

    /// <summary>
    /// Errors use the same "var" element name as variables. They are told apart by having a
    /// "message" attribute and no "name" attribute.
    /// </summary>
    public void WriteTemplateVariableError(FoundVariableError templateVariableError) {
        // Начинаем вывод в inv файл
        var elementVar = CreateElement("var");
        AppendChild(elementVar);

        // Выводим сообщение об ошибке в attr
        var msgAttr = CreateAttribute("message");
        msgAttr.Value = templateVariableError.Message;
        elementVar.Attributes.Append(msgAttr);

        var lineAttr = CreateAttribute("line");
        lineAttr.Value = templateVariableError.LinePosition.ToString();
        elementVar.Attributes.Append(lineAttr);

        var startAttr = CreateAttribute("start");
        startAttr.Value = templateVariableError.StartPosition.ToString();
        elementVar.Attributes.Append(startAttr);
    }
}
