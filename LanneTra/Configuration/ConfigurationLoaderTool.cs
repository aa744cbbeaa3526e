/*
 * Reads configuration items from XML elements. Every attribute is stored by namespace and local
 * name in a per-call attribute store, then resolved through the global ConfigurationContext into
 * shared configuration attributes. The caller's builders are cleared first, filled, and then asked
 * to create the result. LoadFileAttributes also reads the var children of a file element into
 * variable references, resolving each named one to a variable key for the given area.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace LanneTra.Configuration
{
    internal static class ConfigurationLoaderTool
    {
        /// <summary>
        /// A null container adds nothing; each direct alert child becomes one ConfigurationAlert
        /// built from its attributes.
        /// </summary>
        public static void LoadAlertsElement(XContainer xElement, List<ConfigurationAlert> alerts)
        {
            if (xElement == null)
                return;

            var elements = xElement.Elements("alert");
            foreach (var element in elements)
            {
                var attributes = LoadAttributes(element);
                alerts.Add(new ConfigurationAlert(attributes));
            }
        }

        /// <summary>
        /// The builder is cleared before the null check, so a reused builder never carries
        /// attributes from an earlier call into the Empty result or the new one.
        /// </summary>
        public static ConfigurationVariableAttributes LoadVariableAttributes(
            XElement xElement,
            ConfigurationVariableAttributes.Builder variableBuilder)
        {
            variableBuilder.Clear();

            if (xElement == null)
            {
                return ConfigurationVariableAttributes.Empty;
            }

            // utility
            var ctx = ConfigurationContext.Global;

            // attributes
            IItemAttributes attributes = new ReadWriteItemAttributes(ctx.NameTable);

            // Namespaced and plain attributes are both kept, as a namespace plus local name,
            // before being resolved through the global context.
            foreach (var attribute in xElement.Attributes())
            {
                var xName = attribute.Name;
                var xValue = attribute.Value;
                var name = xName.LocalName;
                var ns = xName.NamespaceName;

                var storedAttribute = attributes.Add(ns, name, xValue);
                var configurationAttribute = ctx.GetOrAddAttribute(storedAttribute);

                variableBuilder.AddAttribute(configurationAttribute);
            }

            // end
            return variableBuilder.Create();
        }

        /// <summary>
        /// An element with no attributes returns the shared Empty instance rather than a new empty
        /// object, just as a null element does.
        /// </summary>
        public static ConfigurationAllAttributes LoadAttributes(
            XElement xElement)
        {
            if (xElement == null)
            {
                return ConfigurationAllAttributes.Empty;
            }

            // utility
            var ctx = ConfigurationContext.Global;

            // attributes
            IItemAttributes attributes = new ReadWriteItemAttributes(ctx.NameTable);
            // The list is created only on the first attribute, so the Empty result needs no
            // allocation.
            List<ConfigurationAttribute> configurationAttributes = null;

            foreach (var attribute in xElement.Attributes())
            {
                var xName = attribute.Name;
                var xValue = attribute.Value;
                var name = xName.LocalName;
                var ns = xName.NamespaceName;

                var storedAttribute = attributes.Add(ns, name, xValue);
                var configurationAttribute = ctx.GetOrAddAttribute(storedAttribute);
                if (configurationAttributes == null)
                    configurationAttributes = new List<ConfigurationAttribute>();
                configurationAttributes.Add(configurationAttribute);
            }

            // end
            return configurationAttributes == null
                ? ConfigurationAllAttributes.Empty
                : new ConfigurationAllAttributes(attributes, configurationAttributes);
        }

        /// <summary>
        /// Both builders are cleared first, so state from earlier calls cannot mix into this file's
        /// result.
        /// </summary>
        public static ConfigurationFileAttributes LoadFileAttributes(
            ConfigurationArea area,
            XElement xElement,
            ConfigurationFileAttributes.Builder fileBuilder,
            ConfigurationVariableAttributes.Builder variableBuilder)
        {
            variableBuilder.Clear();
            fileBuilder.Clear();

            if (xElement == null)
            {
                return ConfigurationFileAttributes.Empty;
            }

            // utility
            var ctx = ConfigurationContext.Global;

            // attributes file
            IItemAttributes attributes = new ReadWriteItemAttributes(ctx.NameTable);
            foreach (var attribute in xElement.Attributes())
            {
                var xName = attribute.Name;
                var xValue = attribute.Value;
                var name = xName.LocalName;
                var ns = xName.NamespaceName;

                var storedAttribute = attributes.Add(ns, name, xValue);
                var configurationAttribute = ctx.GetOrAddAttribute(storedAttribute);

                fileBuilder.AddAttribute(configurationAttribute);
            }

            // Variables
            var varElements = xElement.Elements("var");
            foreach (var varElement in varElements)
            {
                string varName = null;
                string varExpr = null;
                var varLine = 0;
                var varStart = 0;
                var varPlaceholderLength = 0;

                var variableError = 0;
                foreach (var attribute in varElement.Attributes())
                {
                    var attributeName = attribute.Name.LocalName;
                    var attributeValue = attribute.Value;

                    if (string.IsNullOrEmpty(attributeName))
                    {
                        // error
                        continue;
                    }

                    // Lower-casing makes names like "Start" and "START" match the checks below;
                    // attributes with other names are ignored.
                    attributeName = attributeName.ToLower();

                    if (attributeName == "name")
                    {
                        varName = attributeValue;
                    }
                    else if (attributeName == "expr")
                    {
                        varExpr = attributeValue;
                    }
                    else if (attributeName == "line")
                    {
                        // Missing numeric attributes stay 0, while unparsable ones count as
                        // errors.
                        if (!int.TryParse(attributeValue, out varLine))
                        {
                            variableError++;
                        }
                    }
                    else if (attributeName == "start")
                    {
                        if (!int.TryParse(attributeValue, out varStart))
                        {
                            variableError++;
                        }
                    }
                    else if (attributeName == "placeholderlength")
                    {
                        if (!int.TryParse(attributeValue, out varPlaceholderLength))
                        {
                            variableError++;
                        }
                    }
                }

                // Any parse error drops the whole var entry silently.
                if (variableError > 0)
                {
                    // error
                    continue;
                }

                // var key
                ConfigurationVariableAttributes varAttributes = null;
                IConfigurationVariableKey varKey = null;
                // A var without a name is still added below, with a null key and null attributes.
                if (!string.IsNullOrEmpty(varName))
                {
                    varAttributes = VariableKeyBuilder.Name(varName).ToVariableAttributes(variableBuilder);
                    // If no variable key exists for the name in this area, the error is logged and
                    // the var is skipped.
                    if (!ConfigurationContext.Global.TryGetVariableKey(area, varAttributes, out varKey))
                    {
                        LogService.LogError("Не удалось сформировать ключ файла.");
                        continue;
                    }
                }

                // The reference is recorded with the name, line, start, placeholder length,
                // expression and resolved key.
                fileBuilder.AddVariableReference(
                    varName,
                    varLine,
                    varStart,
                    varPlaceholderLength,
                    varExpr,
                    varKey,
                    varAttributes);
            }

            // end
            return fileBuilder.Create();
        }
    }
}
