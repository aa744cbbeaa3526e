/*
 * Shared base for application, extension and block inventories. It keeps the templates attached to
 * a block and merges the variables those templates reference with the block's own variable
 * settings from the subclass. The merged array is cached, and only AddTemplate clears the cache,
 * so template variables should be filled in before GetAllVariables is first called.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanneTra.Configuration.Inventory
{
    internal abstract class BlockInventoryBase
    {
        private readonly List<TemplateInventory> templates;

        /// <summary>
        /// Значения переменных извне блока и их приоритеты.
        /// </summary>
        private VariableSettings[]allVariables = null;

        protected BlockInventoryBase()
        {
            templates = new List<TemplateInventory>();
        }

        protected abstract VariableSettings[] GetNativeBlockVariablesSettings();

        public string AssociatedScopeId { get; set; }

        public IReadOnlyCollection<TemplateInventory> Templates => templates.AsReadOnly();

        public void AddTemplate(TemplateInventory templateInventory)
        {
            templates.Add(templateInventory);
            allVariables = null;
        }

        public VariableSettings[] GetAllVariables()
        {
            if (allVariables == null)
            {
                // Template variables become bare VariableSettings that carry only the name, tagged
                // as not coming from the block itself.
                var templateVariables = templates.SelectMany(
                    t => t.Variables.Select(fv => new VariableSettings(fv.VariableName)))
                    .Select(s=>new {VariableSetting = s, IsFromTheApp = false});

                var appVariables = GetNativeBlockVariablesSettings()
                    .Select(s => new { VariableSetting = s, IsFromTheApp = true });

                var union = templateVariables.Union(appVariables);

                var groups = union.GroupBy(s => s.VariableSetting.VariableName, s => s);

                // For each name, the last block-defined setting wins over any template entry. For
                // example, template variable X plus block setting X yields the block's setting,
                // while a name found only in templates keeps its bare entry.
                var selection = groups.Select(g => g.LastOrDefault(s=>s.IsFromTheApp)?.VariableSetting ?? g.Last().VariableSetting);

                var result = selection.OrderBy(x => x.VariableName).ThenBy(x => x.AssignedHashKey).ToArray();
                
                allVariables = result;
            }
            return allVariables;
        }

        public abstract SettingsBase GetSettings();
    }
}
