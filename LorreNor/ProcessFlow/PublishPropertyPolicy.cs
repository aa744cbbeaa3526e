/*
 * Defines a policy for ports that lists which message properties are published as operation
 * parameters. Each entry names a parameter and a source message property, and records whether it
 * is required and its type name. The entry list is created once and exposed for in-place editing,
 * and cloning copies every entry so clones never share it. Validate demands at least one entry.
 * For each entry it requires both names and a parameter name that is unique ignoring case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LorreNor.ProcessFlow.Helpers;
// ReSharper disable PossibleNullReferenceException

namespace LorreNor.ProcessFlow
{
    [Serializable]
    [ProcessFlowPolicy(Filter = "type=Port")]
    [Description("Политика публикующая свойства сообщений в виде параметров операции при её активации.")]
    public sealed class PublishPropertyPolicy: Policy
    {
        /// <summary>
        /// Readonly and never replaced: callers add and remove entries through
        /// PropertyPublishingList.
        /// </summary>
        private readonly List<PropertyPublishingInfo> propertyPublishingList = new List<PropertyPublishingInfo>();

        public PublishPropertyPolicy() 
            : base("PublishPropertyPolicy")
        {   
        }

        /// <summary>
        /// Коллекция публикуемых свойств.
        /// </summary>
        [Editor("Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor", "Xceed.Wpf.Toolkit.PropertyGrid.Editors.CollectionEditor")]
        [Description("Коллекция публикуемых свойств.")]
        public List<PropertyPublishingInfo> PropertyPublishingList
        {
            get { return propertyPublishingList; }
        }

        /// <summary>
        /// A MemberwiseClone would give the clone the same list object. Building a new policy and
        /// copying each entry keeps edits on one from showing in the other.
        /// </summary>
        protected override Policy MakeCloneOverride()
        {
            var retval = new PublishPropertyPolicy();

            retval
            .propertyPublishingList
            .AddRange(propertyPublishingList
                      .Select(i => i.MakeClone()));

            return retval;
        }

        public override void Validate(MetadataElement ownerElement, List<MetadataValidationException> exList)
        {
            base.Validate(ownerElement, exList);

            // An empty list produces this single error, and the per-entry checks are skipped.
            if (propertyPublishingList == null || propertyPublishingList.Count == 0)
            {
                exList.Add(new MetadataValidationException(
                    ownerElement,
                    "В политике [" + nameof(PublishPropertyPolicy) + "], не задано ни одного публикуемого параметра. Политика должна быть удалена."));
            }
            else
            {
                // OrdinalIgnoreCase makes "Amount" and "amount" the same parameter, so the second
                // entry fails Add and is reported as a repeat.
                var parameterNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var info in propertyPublishingList)
                {
                    if (string.IsNullOrWhiteSpace(info.ParameterName))
                    {
                        exList.Add(new MetadataValidationException(ownerElement,
                            "В политике [" + nameof(PublishPropertyPolicy) + "]" +
                            ", для одной из записей не указано имя параметра в которое будет копироваться значение из контеста сообщения." +
                            " Имя параметра должно быть задано."));
                    }

                    if (string.IsNullOrWhiteSpace(info.MessagePropertyName))
                    {
                        exList.Add(new MetadataValidationException(ownerElement, 
                            "В политике [" + nameof(PublishPropertyPolicy) + "]" +
                            ", для одной из записей не указано имя элемента контекста сообщения из которого должно быть взято значение."));
                    }

                    // Runs even for blank names, so two entries with the same blank name each get
                    // the missing-name error, and the second also gets a repeat error.
                    if (!parameterNames.Add(info.ParameterName))
                    {
                        exList.Add(new MetadataValidationException(ownerElement,
                            "В политике [" + nameof(PublishPropertyPolicy) + "]" +
                            ", имя параметра [" + info.ParameterName + "] куда будет копироваться значение из контеста сообщения встречается повторно."));
                    }
                }
            }
        }
    }

    [Serializable]
    public class PropertyPublishingInfo
    {
        /// <summary>
        /// Имя публикуемого параметра.
        /// </summary>
        [Description("Имя публикуемого параметра.")]
        public string ParameterName { get; set; }

        /// <summary>
        /// Имя свойства в сообщении.
        /// </summary>
        [Description("Имя свойства в сообщении.")]
        public string MessagePropertyName { get; set; }

        /// <summary>
        /// Признак, что параметр является обязательным.
        /// </summary>
        [Description("Признак, что параметр является обязательным.")]
        public bool Required { get; set; }

        /// <summary>
        /// Тип параметра.\nПоддерживает только простые типы.
        /// </summary>
        [Description("Тип параметра.\nПоддерживает только простые типы.")]
        public string LegalTypeName { get; set; }

        /// <summary>
        /// Copies all four properties into a new instance. A property added to this class must be
        /// added here too, or clones lose its value.
        /// </summary>
        internal PropertyPublishingInfo MakeClone()
        {
            return new PropertyPublishingInfo 
            {
                ParameterName = ParameterName, 
                MessagePropertyName = MessagePropertyName, 
                Required = Required,
                LegalTypeName = LegalTypeName
            };
        }
    }
}
