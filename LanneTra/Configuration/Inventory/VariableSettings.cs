/*
 * Describes one variable: its name, optional default value and tag attributes, plus a hash key
 * that can be assigned only once. The name-only constructor gives a null default and an empty
 * attribute collection, so Attributes is not null after either constructor unless a null
 * collection is passed to the full constructor.
 */
using System;
using LanneTra.Configuration.VarsScanner;

namespace LanneTra.Configuration.Inventory
{
    internal sealed class VariableSettings
    {
        private string assignedHashKey = null;

        public VariableSettings(string variableName, string defaultValue, TagAttributeCollection attributes)
        {
            VariableName = variableName;
            DefaultValue = defaultValue;
            Attributes = attributes;
        }

        public VariableSettings(string variableName)
        {
            VariableName = variableName;
            DefaultValue = null;
            Attributes = new TagAttributeCollection();
        }

        public string VariableName { get; }

        public TagAttributeCollection Attributes { get; }

        public string DefaultValue { get; }

        public string AssignedHashKey
        {
            get { return assignedHashKey; }
            set
            {
                // Write-once guard: a second non-null assignment throws, but assigning null leaves
                // the key unassigned, so a later set still succeeds.
                if (assignedHashKey != null)
                {
                    throw new InvalidOperationException("Variable hash key is already assigned!");
                }
                assignedHashKey = value;
            }
        }
    }
}
