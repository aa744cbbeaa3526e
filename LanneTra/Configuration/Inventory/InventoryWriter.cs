/*
 * Builds two XML documents from a path inventory, a variables-definitions document and an
 * application inventory, keeps each with its hash, and writes them as files into a target folder.
 * Subclasses supply the inventory file name, the source PathInventory, an id, and the root tags
 * and attributes, which the build methods call at fixed points. PrepareInventory builds both
 * documents, and WriteInventoryFiles builds them on demand before saving them through temporary
 * files. The document and hash properties read the prepared fields, so they work only after a
 * successful prepare or write. Shared static helpers write the variables and extensions for both
 * blocks and the root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using LanneTra.Configuration.Log;

namespace LanneTra.Configuration.Inventory
{
    internal abstract class InventoryWriter
    {
        public const string VariablesDefsXmlFileName = "variables.defs.xml";

        /// <summary>
        /// Source of the alerts copied into the application inventory before its root element; read
        /// only when that document is built.
        /// </summary>
        private readonly AlertAggregator alertAggregator;
        private readonly ISharedConfigLogContext logContext;

        /// <summary>
        /// Both fields are set by PrepareInventory and stay null until a build succeeds, which the
        /// document and hash properties depend on.
        /// </summary>
        private RichXmlDocument variablesDefsXmlDocument;
        private RichXmlDocument applicationInventoryXmlDocument;

        public abstract string GetInventoryFileName();

        protected abstract IPathInventory PathInventory { get;}

        /// <summary>
        /// Hooks called by BuildVariablesDefsXml in this order: root attributes, then the start of
        /// the root tag, and the end of the root tag after all blocks, root variables and
        /// extensions.
        /// </summary>
        protected abstract void BuildVariablesDefsXml_StartRootTag(VariablesDefsXmlWriter variablesWriter);
        protected abstract void BuildVariablesDefsXml_WriteInventoryRootAttributes(VariablesDefsXmlWriter variablesWriter);
        protected abstract void BuildVariablesDefsXml_EndRootTag(VariablesDefsXmlWriter variablesWriter);

        public abstract void SetId(string id);

        /// <summary>
        /// Hooks called by BuildApplicationInventoryXml in this order: root attributes, then
        /// alerts, then the start of the root element, and the end of the root element after
        /// blocks, templates, variables and extensions.
        /// </summary>
        protected abstract void BuildApplicationInventoryXml_WriteApplicationInventoryXmlRootElementAttributes(ApplicationInventoryXmlWriter applicationInventoryWriter);
        protected abstract void BuildApplicationInventoryXml_StartRootElement(ApplicationInventoryXmlWriter applicationInventoryWriter);
        protected abstract void BuildApplicationInventoryXml_EndRootElement(ApplicationInventoryXmlWriter applicationInventoryWriter);

        protected InventoryWriter(AlertAggregator alertAggregator, ISharedConfigLogContext parentLogContext)
        {
            this.alertAggregator = alertAggregator;
            // The derived context is named after this class and is used only for the error
            // messages of the overloads without an out parameter.
            logContext = parentLogContext.Derive(nameof(InventoryWriter), null);
        }

        /// <summary>
        /// Wraps the out overload and logs the caught exception instead of returning it; true means
        /// both documents were built.
        /// </summary>
        public bool PrepareInventory()
        {
            var hasErrors = !this.PrepareInventory(out var exc);
            if (hasErrors)
            {
                this.logContext.Error($"Исключение при создании файлов инвентаризации переменных: [{exc}]");
            }

            return !hasErrors;
        }

        /// <summary>
        /// Builds the variables definitions first and the application inventory second; a throw
        /// from either goes to the out value and gives false. The application field is assigned
        /// last, so a non-null application document means the variables document has also been
        /// built.
        /// </summary>
        public bool PrepareInventory(out Exception exception)
        {
            try
            {
                variablesDefsXmlDocument = BuildVariablesDefsXml();
                applicationInventoryXmlDocument = BuildApplicationInventoryXml();

                exception = null;
                return true;
            }
            catch (Exception exc)
            {
                exception = exc;
                return false;
            }
        }

        /// <summary>
        /// Behaves like the out overload, but logs the exception and returns only the success flag.
        /// </summary>
        public bool WriteInventoryFiles(string targetPath)
        {
            var hasErrors = !this.WriteInventoryFiles(targetPath, out var exc);
            if (hasErrors)
            {
                this.logContext.Error($"Исключение при создании файлов инвентаризации переменных: [{exc}]");
            }

            return !hasErrors;
        }
        
        /// <summary>
        /// Saves both prepared documents into targetPath under their final names, building them
        /// first if needed. Each document is written to a name with a .tmp suffix and only then
        /// moved to its final name; any exception is returned through the out value with false.
        /// </summary>
        public bool WriteInventoryFiles(string targetPath, out Exception exception)
        {
            try
            {
                // Если инвентаризацию еще не подготовили = подготовим
                if (this.applicationInventoryXmlDocument == null)
                {
                    if (!this.PrepareInventory(out exception))
                    {
                        return false;
                    }
                }

                // For a targetPath of out and a file name such as app.inv.xml, this gives
                // out/app.inv.xml and out/variables.defs.xml, and the temporary copies get .tmp
                // appended.
                var resultInventoryPath = Path.Combine(targetPath, GetInventoryFileName());
                var resultVariablesDefsPath = Path.Combine(targetPath, VariablesDefsXmlFileName);

                var resultInventoryTemp = resultInventoryPath + ".tmp";
                var resultVariablesDefsTemp = resultVariablesDefsPath + ".tmp";

                // File.Move throws when its destination exists, so the old final files are removed
                // before the moves below.
                if (File.Exists(resultInventoryPath)) File.Delete(resultInventoryPath);
                if (File.Exists(resultVariablesDefsPath)) File.Delete(resultVariablesDefsPath);

                // File.OpenWrite does not truncate an existing file, so a leftover longer
                // temporary file would keep stale trailing bytes; deleting it first avoids that.
                if (File.Exists(resultInventoryTemp)) File.Delete(resultInventoryTemp);
                if (File.Exists(resultVariablesDefsTemp)) File.Delete(resultVariablesDefsTemp);

                // The inventory is saved with XmlDocument defaults, while the variables file below
                // goes through an XmlWriter with indentation turned on.
                using (var inventoryStream = File.OpenWrite(resultInventoryTemp))
                {
                    this.applicationInventoryXmlDocument.Document.Save(inventoryStream);
                }

                var inventoryFile = resultVariablesDefsTemp;

                var variablesWriterSettings = new XmlWriterSettings { Indent = true };
                using (var variablesXmlWriter = XmlWriter.Create(inventoryFile, variablesWriterSettings))
                {
                    this.variablesDefsXmlDocument.Document.Save(variablesXmlWriter);
                }

                // Both using blocks have ended here, so both temporary files are complete and
                // closed before either is renamed.
                File.Move(resultInventoryTemp, resultInventoryPath);
                File.Move(resultVariablesDefsTemp, resultVariablesDefsPath);

                exception = null;
                return true;
            }
            catch (Exception exc)
            {
                exception = exc;
                return false;
            }
        }

        /// <summary>
        /// Each property dereferences a prepared field, so reading it before a successful
        /// PrepareInventory or WriteInventoryFiles throws NullReferenceException.
        /// </summary>
        public XmlDocument VariablesDefsXmlDocument => this.variablesDefsXmlDocument.Document;
        public string VariablesDefsHash => this.variablesDefsXmlDocument.Hash;
        public XmlDocument ApplicationInventoryXmlDocument => this.applicationInventoryXmlDocument.Document;
        public string ApplicationInventoryHash => this.applicationInventoryXmlDocument.Hash;

        /// <summary>
        /// Writes each block of the PathInventory with its variables and extensions, then the root
        /// variables and root extensions, all inside the root tag opened by the subclass hooks. A
        /// block with no variables still gets an extensions section, because WriteExtensionsSection
        /// always emits its start and end.
        /// </summary>
        protected RichXmlDocument BuildVariablesDefsXml()
        {
            var variablesWriter = new VariablesDefsXmlWriter();

            this.BuildVariablesDefsXml_WriteInventoryRootAttributes(variablesWriter);
            this.BuildVariablesDefsXml_StartRootTag(variablesWriter);

            if (this.PathInventory.BlockInventories.Any())
            {
                foreach (var blockInventory in this.PathInventory.BlockInventories)
                {
                    variablesWriter.StartBlock(blockInventory, false);

                    //Записываем все переменные секций
                    var blockVariables = blockInventory.GetAllVariables();
                    if (blockVariables.Any())
                    {
                        // Grouping by AssignedHashKey lets WriteVariablesSection find variables
                        // that share a key and mark the duplicates.
                        var blockVariablesGroups = blockVariables.GroupBy(vs => vs.AssignedHashKey);

                        WriteVariablesSection(variablesWriter, blockVariablesGroups);
                    }

                    // Записываем все расширения
                    WriteExtensionsSection(variablesWriter, blockInventory.Settings.ExtensionsSettings);

                    //Конец блока
                    variablesWriter.EndBlock();
                }
            }

            //Записываем все переменные "глобальной" секции
            var rootVariables = this.PathInventory.RootInventory.GetAllVariables();
            if (rootVariables.Any())
            {
                var rootVariablesGroups = rootVariables.GroupBy(vs => vs.AssignedHashKey);

                WriteVariablesSection(variablesWriter, rootVariablesGroups);
            }


            // Записываем все расширения для пути

            WriteExtensionsSection(variablesWriter, this.PathInventory.RootInventory.GetSettings().ExtensionsSettings);

            this.BuildVariablesDefsXml_EndRootTag(variablesWriter);

            var document = variablesWriter.GetFinalDocument();

            return document;
        }

        /// <summary>
        /// Builds the application inventory in this order: alerts, blocks found in the package file
        /// system, then root templates, root variables and root extensions. Block order comes from
        /// a depth-first walk over each source's folders, not from PathInventory.BlockInventories.
        /// </summary>
        private RichXmlDocument BuildApplicationInventoryXml()
        {
            var applicationInventoryWriter = new ApplicationInventoryXmlWriter();

            this.BuildApplicationInventoryXml_WriteApplicationInventoryXmlRootElementAttributes(applicationInventoryWriter);

            // Записываем алерты

            if (this.alertAggregator.Alerts.Any())
            {
                // The alerts section is skipped entirely when there are no alerts.
                applicationInventoryWriter.StartAlerts();

                foreach (var alert in this.alertAggregator.Alerts)
                {
                    applicationInventoryWriter.WriteAlert(alert);
                }

                applicationInventoryWriter.EndAlerts();
            }


            this.BuildApplicationInventoryXml_StartRootElement(applicationInventoryWriter);

            // Without a package file system no blocks are written, only the root parts below.
            if (this.PathInventory.PackageFs != null)
            {
                var blockInventories = new List<LanneTra.Configuration.Inventory.BlockInventory>();
                foreach (var source in PathInventory.PackageFs.SourceParts.Sources)
                {
                    // Uses an explicit stack with a visited flag. A folder is peeked and processed
                    // once, stays on the stack while its children are handled, and is popped when
                    // it is peeked again. Folders are therefore handled before their children, and
                    // because children are pushed in order, the last child is handled first.
                    var stack = new Stack<DeepSearchFolderContainer>();
                    stack.Push(new DeepSearchFolderContainer(source.RootFolder));
                    do
                    {
                        var item = stack.Peek();
                        if (item.IsVisited)
                        {
                            stack.Pop();
                        }
                        else
                        {
                            item.IsVisited = true;

                            // Добавляем текущую папку, если у нее после sparse conversion есть блок
                            if (item.Folder.VirtualDirectory.SpecialData.BlockInventories.Any())
                            {
                                foreach (var blockInventory in item.Folder.VirtualDirectory.SpecialData.BlockInventories)
                                {
                                    // A virtual directory can list blocks from several sources.
                                    // Only blocks whose file belongs to this folder's source part,
                                    // compared by reference, are taken, so each block is collected
                                    // under its own source.
                                    if (ReferenceEquals(item.Folder.SourcePart, blockInventory.VirtualFile.Source))
                                    {
                                        blockInventories.Add(blockInventory);
                                    }
                                }
                            }

                            // Дочерние папки ложим в стэк
                            foreach (var child in item.Folder.Children)
                            {
                                stack.Push(new DeepSearchFolderContainer(child));
                            }
                        }
                    } while (stack.Count > 0);

                }

                // Every source is walked before any block is written, so blocks appear grouped by
                // source in walk order.
                foreach (var blockInventory in blockInventories)
                {
                    applicationInventoryWriter.StartBlock(blockInventory, true);
                    // Templates and variables sections are written only when non-empty, while the
                    // extensions section is always written.
                    if (blockInventory.Templates.Any())
                    {
                        applicationInventoryWriter.StartTemplates();
                        foreach (var templateInventory in blockInventory.Templates)
                        {
                            WriteTemplateInventory(applicationInventoryWriter, templateInventory);
                        }

                        applicationInventoryWriter.EndTemplates();
                    }

                    // Записываем все переменные секций
                    var blockVariables = blockInventory.GetAllVariables();
                    if (blockVariables.Any())
                    {
                        var blockVariablesGroups = blockVariables.GroupBy(vs => vs.AssignedHashKey);

                        WriteVariablesSection(applicationInventoryWriter, blockVariablesGroups);
                    }

                    // Записываем все расширения
                    WriteExtensionsSection(applicationInventoryWriter, blockInventory.Settings.ExtensionsSettings);

                    applicationInventoryWriter.EndBlock();
                }
            }

            // ToArray lets the length check and the loop share one enumeration of Templates.
            var rootTemplates = this.PathInventory.RootInventory.Templates.ToArray();
            if (rootTemplates.Length > 0)
            {
                applicationInventoryWriter.StartTemplates();
                foreach (var templateInventory in rootTemplates)
                {
                    WriteTemplateInventory(applicationInventoryWriter, templateInventory);
                }

                applicationInventoryWriter.EndTemplates();
            }


            //Записываем все переменные секции
            var rootVariables = this.PathInventory.RootInventory.GetAllVariables();
            if (rootVariables.Any())
            {
                var rootVariablesGroups = rootVariables.GroupBy(vs => vs.AssignedHashKey);

                WriteVariablesSection(applicationInventoryWriter, rootVariablesGroups);
            }


            // Записываем все расширения для пути
            WriteExtensionsSection(applicationInventoryWriter, this.PathInventory.RootInventory.GetSettings().ExtensionsSettings);

            this.BuildApplicationInventoryXml_EndRootElement(applicationInventoryWriter);

            var document = applicationInventoryWriter.GetFinalDocument();

            return document;
        }

        /// <summary>
        /// Stack entry for the folder walk; IsVisited shows that the folder's blocks and children
        /// were already handled, so the next peek pops it.
        /// </summary>
        private class DeepSearchFolderContainer
        {
            public readonly Folder Folder;
            public bool IsVisited;

            public DeepSearchFolderContainer(Folder folder)
            {
                this.Folder = folder;
                this.IsVisited = false;
            }
        }

        /// <summary>
        /// Writes one variables section. Within each hash-key group, variables are grouped again by
        /// default value, name and key. A group of one is written with no alert, while every member
        /// of a larger group gets the same alert listing their names. For example, two variables
        /// named port with an equal default and key are both written with Conflicting names alert:
        /// [port port]!. This method is also called with ApplicationInventoryXmlWriter, so that
        /// type must be assignable to VariablesDefsXmlWriter.
        /// </summary>
        private static void WriteVariablesSection(VariablesDefsXmlWriter variablesWriter, IEnumerable<IGrouping<string, VariableSettings>> variablesGroups)
        {
            variablesWriter.StartVariables();

            foreach (var variablesGroup in variablesGroups)
            {
                var sameKeyGroups = variablesGroup.GroupBy(x => new {x.DefaultValue, x.VariableName, x.AssignedHashKey});

                foreach (var keyVariables in sameKeyGroups)
                {
                    if (keyVariables.Count() == 1)
                    {
                        var variable = keyVariables.First();
                        variablesWriter.WriteVariable(variable, null);
                    }
                    else
                    {
                        var alert = string.Join(" ", keyVariables.Select(x => x.VariableName));
                        foreach (var variableSettings in keyVariables)
                        {
                            variablesWriter.WriteVariable(variableSettings, "Conflicting names alert: [" + alert + "]!");
                        }
                    }
                }
            }

            variablesWriter.EndVariables();
        }

        /// <summary>
        /// Always writes the start and end of an extensions section, so an empty settings list
        /// yields an empty section.
        /// </summary>
        private static void WriteExtensionsSection(VariablesDefsXmlWriter xmlWriter, IEnumerable<ExtensionSettings> extensionsSettings)
        {
            xmlWriter.StartExtensions();

            foreach (var extensionsSetting in extensionsSettings)
            {
                xmlWriter.WriteExtensionXXX(extensionsSetting);
            }

            xmlWriter.EndExtensions();
        }

        /// <summary>
        /// Writes one template: its variables first, then its errors, each in collection order.
        /// </summary>
        private void WriteTemplateInventory(ApplicationInventoryXmlWriter applicationsWriter, TemplateInventory templateInventory)
        {
            applicationsWriter.StartTemplate(templateInventory);

            foreach (var inventoryVariable in templateInventory.Variables)
            {
                applicationsWriter.WriteTemplateVariable(inventoryVariable);
            }

            foreach (var error in templateInventory.Errors)
            {
                applicationsWriter.WriteTemplateVariableError(error);
            }


            applicationsWriter.EndTemplate();
        }
    }
}
