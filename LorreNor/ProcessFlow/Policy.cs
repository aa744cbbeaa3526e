/*
 * Base for process policies: each one carries a non-empty name that also serves as its default
 * description and ToString text. Cloning through ICloneable goes to MakeCloneOverride, which is a
 * shallow MemberwiseClone unless a subclass copies its own reference members. Validate adds
 * nothing unless overridden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LorreNor.ProcessFlow
{
    /// <summary>
    /// Базовый класс для всех политик процесса.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public abstract class Policy: ICloneable
    {
        protected Policy(string name)
        {
            // Empty names are rejected along with null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            Name = name;
        }

        /// <summary>
        /// Возвращает имя класса-политики
        /// </summary>
        [Browsable(false)]
        public string Name { get; private set; }

        /// <summary>
        /// Возвращает описание политики.
        /// </summary>
        [Browsable(false)]
        public virtual string Description
        {
            get { return Name; }
        }

        object ICloneable.Clone()
        {
            return MakeCloneOverride();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Shallow copy: list or object fields stay shared with the source, which is why
        /// PublishPropertyPolicy overrides this.
        /// </summary>
        protected virtual Policy MakeCloneOverride()
        {
            return (Policy)MemberwiseClone();
        }

        public virtual void Validate(MetadataElement ownerElement, List<MetadataValidationException> exList)
        {
        }
    }
}
