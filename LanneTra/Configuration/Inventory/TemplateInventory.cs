/*
 * Inventory of one template file. Its identity and owning block are fixed at construction, while
 * variables, structure errors, file hash and scope id are filled in afterwards. Variables and
 * errors start empty and grow through the Add methods, which merge and re-sort so both arrays stay
 * ordered.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTra.Configuration.Inventory
{
    /// <summary>
    /// Инвентаризация шаблона.
    /// </summary>
    internal sealed class TemplateInventory
    {
        private FoundVariable[] variables;
        private FoundVariableError[] errors;
        private string sha256Base64Hash;
        private string inventoryScopeId;

        public TemplateInventory(int templateId, VirtualFile virtualFile, BlockInventory parent, string processorName)
        {
            TemplateId = templateId;
            VirtualFile = virtualFile;
            Parent = parent;
            ProcessorName = processorName;
            variables = Array.Empty<FoundVariable>();
            errors = Array.Empty<FoundVariableError>();
        }

        public int TemplateId { get; }

        public VirtualFile VirtualFile { get; }

        /// <summary>
        /// Инвентаризация родительского блока для данного шаблона.
        /// </summary>
        public BlockInventory Parent { get; }

        public string ProcessorName { get; }

        /// <summary>
        /// Найденные переменные.
        /// </summary>
        public FoundVariable[] Variables => variables;

        /// <summary>
        /// Найденные переменные, имеющие ошибки структуры.
        /// </summary>
        public FoundVariableError[] Errors => errors;

        /// <summary>
        /// 256-битный хэш полученный из байт файла шаблона, закодированных в  base64.
        /// </summary>
        public string Sha256Base64Hash => sha256Base64Hash;

        /// <summary>
        /// Заявленная шаблоном начальная область, к которой будут привязываться найденные переменные.
        /// </summary>
        public string InventoryScopeId
        {
            get => inventoryScopeId;

            set
            {
                // Can be set once to a non-null value; assigning null leaves the property open for
                // a later assignment.
                if (inventoryScopeId != null) throw new InvalidOperationException("StructureScope is already set.");
                inventoryScopeId = value;
            }
        }

        public void AddVariableRange(IEnumerable<FoundVariable> foundVariables)
        {
            // Union drops entries equal to existing ones under FoundVariable equality, then sorts
            // by name ignoring case, so b then A becomes A then b.
            variables = variables.Union(foundVariables)
                .OrderBy(x => x.VariableName, StringComparer.InvariantCultureIgnoreCase).ToArray();
        }

        public void AddErrorsRange(IEnumerable<FoundVariableError> foundVariablesErrors)
        {
            // Union removes duplicate errors before the three-key sort, so adding the same error
            // twice keeps a single copy.
            errors = errors.Union(foundVariablesErrors)
                .OrderBy(x => x.Message, StringComparer.InvariantCultureIgnoreCase)
                .ThenBy(x => x.LinePosition)
                .ThenBy(x => x.StartPosition)
                .ToArray();
        }

        public void SetHash(byte[] sha256Hash)
        {
            sha256Base64Hash = HashUtility.GetSha256AsBase64(sha256Hash);
        }

        public string GetParentRelativePath()
        {
            // With no parent block, or when the parent's file sits at the root, the template's
            // root-relative path is returned unchanged.
            if (Parent == null) return VirtualFile.RootRelativePath;

            var parentDirectory = System.IO.Path.GetDirectoryName(Parent.VirtualFile.RootRelativePath);

            if (string.IsNullOrEmpty(parentDirectory)) return VirtualFile.RootRelativePath;

            // Strips the parent's directory prefix and adds a leading dot. For example, parent
            // blocks\a\block.xml gives blocks\a, so template blocks\a\tpl\x.txt becomes
            // .\tpl\x.txt. The template path must start with that directory.
            return "." + VirtualFile.RootRelativePath.Substring(parentDirectory.Length, VirtualFile.RootRelativePath.Length - parentDirectory.Length);
        }
    }
}
