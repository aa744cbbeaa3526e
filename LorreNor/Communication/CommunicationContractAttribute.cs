/*
 * Attribute placed on interfaces, possibly several times on one interface, to give a contract
 * name; only the internal constructor can set the multiple-implementations flag, which the public
 * constructors leave false.
 */
using System;

namespace LorreNor.Communication
{
    /// <summary>
    /// Defines contract name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class CommunicationContractAttribute : Attribute
    {
        public CommunicationContractAttribute(){}

        public CommunicationContractAttribute(string name)
        {
            Name = name;
        }

        internal CommunicationContractAttribute(string name,bool allowMultipleImplementations=false)
        {
            Name = name;
            AllowMultipleImplementations = allowMultipleImplementations;
        }

        public string Name { get; set; }

        internal bool AllowMultipleImplementations { get; set; }

        /// <summary>
        /// Holds '.' and '-'; the interpolated string has no placeholders, so it is a plain
        /// constant value.
        /// </summary>
        internal static readonly string ValidCharsForName = $".-";
    }
}
