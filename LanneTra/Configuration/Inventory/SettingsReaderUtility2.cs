/*
 * Turns one settings XML root element into a settings object. TryRead first reads and checks the
 * root's name, version and (optionally) format attributes. It then collects the variables,
 * extensions and template includes under that root, and builds an application, block or
 * extension-declaration settings object chosen by SettingKind; Setting exposes it. Bad child
 * entries are skipped with a warning rather than failing the whole read; errors also go to the
 * alert aggregator with the file path appended. The lists are filled in place and never cleared,
 * so a second TryRead on the same instance adds to the entries of the first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LanneTra.Configuration.Log;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class SettingsReaderUtility2
    {
        private readonly string filePath;
        private readonly XElement settingsRootElement;
        private readonly SettingKind settingKind;
        private readonly AlertAggregator alerts;
        private readonly ISharedConfigLogContext log;
        private TagAttributeCollection rootAttributes;
        private string rootName;
        private string rootVersion;
        /// <summary>
        /// Only the major part of this version is compared against the document's format attribute.
        /// </summary>
        private readonly SemanticVersion supportedFormatVersion = new SemanticVersion(1, 0, 0, null, null);
        /// <summary>
        /// Assigned only when the format check runs. Otherwise it keeps its default value, which is
        /// then passed into the settings object.
        /// </summary>
        private SemanticVersion formatVersion;
        private readonly List<VariableSettings> variables;
        private readonly List<ExtensionSettings> extensions;
        private readonly List<IncludeSetting> templateIncludes;

        /// <summary>
        /// Stays unassigned until a TryRead call reaches the construction step.
        /// </summary>
        private SettingsBase setting;

        public SettingsReaderUtility2(
            string filePath,
            XElement settingsRootElement,
            SettingKind settingKind,
            AlertAggregator alerts,
            ISharedConfigLogContext parentLogContext)
        {
            this.filePath = filePath;
            this.settingsRootElement = settingsRootElement;
            this.settingKind = settingKind;
            this.alerts = alerts;
            // The derived log context carries the file path, so its messages need no path of their
            // own; alert messages add it explicitly.
            log = parentLogContext.Derive($"Чтение настроек [{filePath}]");
            variables = new List<VariableSettings>();
            extensions = new List<ExtensionSettings>();
            templateIncludes = new List<IncludeSetting>();
        }

        /// <summary>
        /// Any failure opening or parsing the file yields false with a null document instead of an
        /// exception. The using declaration disposes the stream when the method exits, after
        /// XDocument.Load has consumed it.
        /// </summary>
        public static bool TryLoadXDocument(string filePath, out XDocument xDocument)
        {
            try
            {
                using FileStream fileStream = System.IO.File.OpenRead(filePath);
                xDocument = XDocument.Load(fileStream);
                if (xDocument == null || xDocument.Root == null)
                {
                    xDocument = null;
                    return false;
                }
                return true;
            }
            catch
            {
                xDocument = null;
                return false;
            }
        }

        public SettingKind SettingKind => settingKind;

        public SettingsBase Setting => setting;

        /// <summary>
        /// Returns false if the root attributes fail the check, or if anything throws. An exception
        /// here is only logged, not raised as an alert. Failures in individual child entries do not
        /// make this return false.
        /// </summary>
        public bool TryRead(bool checkFormatAtRoot = true)
        {
            try
            {
                rootAttributes = ReadAttributes(settingsRootElement);
                if (!CheckRootAttributes(rootAttributes, settingsRootElement.Name.LocalName, checkFormatAtRoot))
                {
                    return false;
                }

                // These three readers only append to the lists. They must run before construction
                // below, because the arrays are taken from the lists at that point.
                ReadVariables();
                ReadExtensions();
                TryReadTemplates();
                
                // Application and Block kinds both receive the extensions. Every other kind falls
                // to the last branch, where the extensions list is read but not passed on.
                if (settingKind == SettingKind.Application)
                {
                    setting = new ApplicationSettings(rootName, rootVersion, formatVersion, rootAttributes,
                    templateIncludes.ToArray(),
                    variables.ToArray(),
                    extensions.ToArray());
                }
                else if (settingKind == SettingKind.Block)
                {
                    setting = new BlockSettings(rootName, rootVersion, formatVersion, rootAttributes,
                        templateIncludes.ToArray(),
                        variables.ToArray(),
                        extensions.ToArray());
                }
                else
                {
                    setting = new ExtensionDeclarationSettings(rootName, rootVersion, formatVersion, rootAttributes,
                        templateIncludes.ToArray(),
                        variables.ToArray()
                        );
                }
                
                return true;
            }
            catch (Exception ex)
            {
                log.Error($"Исключение при чтении настроек: [{ex}]");
                return false;
            }
        }

        

        /// <summary>
        /// A missing variables element leaves the list empty. Only direct var children of it are
        /// read.
        /// </summary>
        private void ReadVariables()
        {
            var variablesElementMaybe = settingsRootElement
                .Element("variables");
            if (variablesElementMaybe == null) return;

            // Entries that fail validation are logged and skipped, so the list keeps only valid
            // variables in document order.
            var varElements = variablesElementMaybe.Elements("var");
            foreach (var varElement in varElements)
            {
                if (!TryReadVariableSetting(varElement, out var setting))
                {
                    log.Warn("Не удалось прочитать тег [var].");
                }
                else
                {
                    variables.Add(setting);
                }
            }
        }
        
        private void ReadExtensions()
        {
            var extensionsElementMaybe = settingsRootElement
                .Element("extensions");
            if (extensionsElementMaybe == null) return;

            var extensionElements = extensionsElementMaybe.Elements("ext");
            foreach (var extElement in extensionElements)
            {
                if (!TryReadExtensionSettingXXX(extElement, out var setting))
                {
                    log.Warn("Не удалось прочитать тег [ext].");
                }
                else
                {
                    extensions.Add(setting);
                }
            }
        }

        /// <summary>
        /// An include without a processor stops the loop but keeps the includes already added, and
        /// TryRead still succeeds. Example: with three includes where the second lacks processor,
        /// only the first is kept.
        /// </summary>
        private void TryReadTemplates()
        {
            var templatesElementMaybe = settingsRootElement
                .Element("templates");
            if (templatesElementMaybe == null) return;

            var templateElements = templatesElementMaybe.Elements("include");
            foreach (var templateElement in templateElements)
            {
                if (!IncludeSetting.TryReadFromXml(templateElement, log, alerts, out var templateSetting))
                {
                    log.Warn("Не удалось прочитать тег [template/include].");
                    continue;
                }

                if (templateSetting.ParserName == null)
                {
                    var message = "Не указан обязательный атрибут [processor] в описании включения шаблонов.";
                    alerts.Error($"{message} в [{filePath}]");
                    log.Warn(message);
                    return;
                }
                templateIncludes.Add(templateSetting);
            }
        }

        /// <summary>
        /// Namespace declarations (xmlns attributes) are skipped. Every other attribute is stored
        /// with its local name, value and namespace URI.
        /// </summary>
        private TagAttributeCollection ReadAttributes(XElement xElement)
        {
            var attrCollection = new TagAttributeCollection();
            for (var attrMaybe = xElement.FirstAttribute; attrMaybe != null; attrMaybe = attrMaybe.NextAttribute)
            {
                if (!attrMaybe.IsNamespaceDeclaration)
                {
                    attrCollection.Add(attrMaybe.Name.LocalName, attrMaybe.Value, attrMaybe.Name.NamespaceName);
                }
            }
            return attrCollection;
        }

        /// <summary>
        /// Only attributes in no namespace count, so a prefixed name attribute is ignored. rootName
        /// and rootVersion are stored as a side effect even when the check fails.
        /// </summary>
        private bool CheckRootAttributes(TagAttributeCollection attributes, string elementName, bool checkFormat = true)
        {
            rootName = attributes
                .SingleOrDefault(a => a.Name.Equals("name") && a.AttributeNamespace.IsDefault)
                ?.Value;
            rootVersion = attributes
                .SingleOrDefault(a => a.Name.Equals("version") && a.AttributeNamespace.IsDefault)
                ?.Value;
            var formatStr = attributes
                .SingleOrDefault(a => a.Name.Equals("format") && a.AttributeNamespace.IsDefault)
                ?.Value;
            // With the format check off, only name and version are required, and the format
            // attribute is ignored even if present.
            if (checkFormat)
            {
                if (rootName == null || rootVersion == null || formatStr == null)
                {
                    var message = $"Элемент [{elementName}] не содержит по крайней мере одного обязательного атрибута (name, version, format).";
                    alerts.Critical($"{message} в [{filePath}]");
                    log.Warn(message);
                    return false;
                }

                if (!SemanticVersion.TryParse(formatStr, out formatVersion))
                {
                    var messege = "Не удалось разобрать версию формата.";
                    alerts.Critical($"{messege} в [{filePath}]");
                    log.Warn(messege);
                    return false;
                }

                // Minor and patch differences are accepted. Example: format 1.4.2 passes against
                // 1.0.0, while 2.0.0 is rejected.
                if (supportedFormatVersion.Major != formatVersion.Major)
                {
                    var message = $"Не поддерживаемая версия формата. Поддерживается [{supportedFormatVersion}], версия формата документа - [{formatVersion}].";
                    alerts.Critical($"{message} в [{filePath}]");
                    log.Warn(message);
                    return false;
                }
            }
            else
            {
                if (rootName == null || rootVersion == null)
                {
                    var message = $"Элемент [{elementName}] не содержит по крайней мере одного обязательного атрибута (name, version).";
                    alerts.Critical($"{message} в [{filePath}]");
                    log.Warn(message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The variable name comes from the no-namespace name attribute and must be non-blank and
        /// pass VariableNameCheckUtility.Verify. All attributes, including name, are kept on the
        /// setting.
        /// </summary>
        private bool TryReadVariableSetting(XElement varElement, out VariableSettings variableSetting)
        {
            try
            {
                var varAttributes = ReadAttributes(varElement);

                var varName = varAttributes
                    .SingleOrDefault(x => x.Name.Equals("name") && x.AttributeNamespace.IsDefault)
                    ?.Value;
                // XElement.Value joins the text of all descendant nodes, so nested markup inside a
                // var element is flattened into one string.
                var varContent = varElement.Value;

                if (string.IsNullOrWhiteSpace(varName))
                {
                    var message = "Не указано имя переменной.";
                    alerts.Error($"{message} в [{filePath}]");
                    log.Warn(message);
                    variableSetting = null;
                    return false;
                }

                if (!VariableNameCheckUtility.Verify(varName))
                {
                    var message = $"Имя переменной [{varName}] не соответствует формату.";
                    alerts.Error($"{message} в [{filePath}]");
                    log.Warn(message);
                    variableSetting = null;
                    return false;
                }

                variableSetting = new VariableSettings(varName, varContent, varAttributes);
                return true;
            }
            catch (Exception ex)
            {
                var message = $"Исключение при чтении настройки: [{ex}].";
                alerts.Error($"{message} в [{filePath}]");
                log.Error(message);
                variableSetting = null;
                return false;
            }
        }

        /// <summary>
        /// An extension is accepted when at least one of name or type is non-blank. Version is
        /// never required, so it may be null.
        /// </summary>
        private bool TryReadExtensionSettingXXX(XElement extElement, out ExtensionSettings extensionSettings)
        {
            try
            {
                var extAttributes = ReadAttributes(extElement);

                var extType = extAttributes
                    .SingleOrDefault(x => x.Name.Equals("type") && x.AttributeNamespace.IsDefault)
                    ?.Value;
                var extName = extAttributes
                    .SingleOrDefault(x => x.Name.Equals("name") && x.AttributeNamespace.IsDefault)
                    ?.Value;
                var extVersion = extAttributes
                    .SingleOrDefault(x => x.Name.Equals("version") && x.AttributeNamespace.IsDefault)
                    ?.Value;

                // Example: an ext element with only a type attribute passes, giving a null name
                // and a null version.
                if (string.IsNullOrWhiteSpace(extName) 
                    && string.IsNullOrWhiteSpace(extType))
                {
                    var message = "Не указаны тип и имя расширения.";
                    alerts.Error($"{message} в [{filePath}]");
                    log.Warn(message);
                    extensionSettings = null;
                    return false;
                }

                // Missing attributes go through as null values rather than empty strings, unlike
                // the two-argument ExtensionSettings constructor.
                extensionSettings = new ExtensionSettings(extType, extName, extVersion);
                return true;
            }
            catch (Exception ex)
            {
                var message = $"Исключение при чтении настройки: [{ex}].";
                alerts.Error($"{message} в [{filePath}]");
                log.Error(message);
                extensionSettings = null;
                return false;
            }
        }
    }
}
