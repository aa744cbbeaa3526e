/*
 * Declares, as nested constant classes grouped by file, the file names, element names and
 * attribute names of the configuration XML files. The nesting lets call sites spell out a path
 * such as ConfigurationFormat.ApplicationInv.VariablesElement.VarElement.Name.
 */
#region references

using System.Runtime.CompilerServices;

#endregion

namespace LanneTra.Configuration
{
    internal sealed class ConfigurationFormat
    {
        // ExtensionInv
        public sealed class ExtensionInv
        {
            /// <summary>
            /// File name of the extension inventory document, whose element is named by
            /// ExtensionElement.
            /// </summary>
            public const string FileName = "extension.inv.xml";

            // Element
            public sealed class ExtensionElement
            {
                public const string Name = "extension";
            }
        }

        // ApplicationInv
        public sealed class ApplicationInv
        {
            /// <summary>
            /// File name of the application inventory document, which holds an application element
            /// and a variables element of var entries.
            /// </summary>
            public const string FileName = "application.inv.xml";

            // element
            public sealed class ApplicationElement
            {
                public const string Name = "application";
            }

            public sealed class VariablesElement
            {
                public const string Name = "variables";

                public sealed class VarElement
                {
                    public const string Name = "var";

                    /// <summary>
                    /// Attribute names on a var element, each exactly as spelled in the XML;
                    /// renaming one changes what is written and matched.
                    /// </summary>
                    public const string VarElementNameAttribute = "n";
                    public const string VarElementHashAttribute = "hk";
                    public const string VarElementPackNameAttribute = "p.n";
                    public const string VarElementPackVersionAttribute = "p.v";
                    public const string VarElementAppNameAttribute = "a.n";
                    public const string VarElementAppVersionAttribute = "a.v";
                    public const string VarElementDomainNameAttribute = "d.n";
                    public const string VarElementDomainVersionAttribute = "d.v";
                    public const string VarElementBlockNameAttribute = "b.n";
                    public const string VarElementBlockVersionAttribute = "b.v";
                    public const string VarElementVariableNameAttribute = "v.n";
                    public const string VarElementVariableVersionAttribute = "v.v";
                }
            }
        }

        // VariablesDefs
        public sealed class VariablesDefs
        {
            /// <summary>
            /// Only the file name is defined for this document.
            /// </summary>
            public const string FileName = "variables.defs.xml";
        }
    }
}
