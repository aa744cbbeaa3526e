/*
 * Builds, once at construction, a map from configuration section types to static convertor methods
 * found in catalog-registered container types. It uses that map to turn ConfigurationSection
 * objects into PlainConfigurationSection objects. Each found method is wrapped in a generic
 * ConvertorBox that holds a typed delegate, so conversion is a dictionary lookup on the section's
 * exact runtime type followed by one delegate call. Converting a whole Configuration applies the
 * same lookup to every section and keeps only those that had a convertor.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;

using LorreNor.Catalog;

namespace LorreNor.Configuration
{
    internal sealed class ConfigurationConvertorsService : IConfigurationConvertorsService
    {
        readonly Dictionary<Type, IConvertorBox> simpleConvertors;

        public ConfigurationConvertorsService(IInternalCatalogService catalogService)
        {
            IItemTypeFactory itemType = catalogService.Metadata.GetItemType("ConfigurationConvertorContainer");

            // A failed search leaves the service with no convertors, so every later Convert
            // returns null instead of throwing.
            var request = new CatalogRequest(null, null, null, null, itemType, Array.Empty<KeyValuePair<string, string>>(), true);
            CatalogSearchResult result = catalogService.Search(request);

            if (!result.Success)
            {
                simpleConvertors = new Dictionary<Type, IConvertorBox>();
                return;
            }

            IEnumerable<Type> containerTypes = result.FoundFactories.Select(itf => itf.Create<Type>());

            simpleConvertors = new Dictionary<Type, IConvertorBox>();

            foreach (Type containerType in containerTypes)
                {
                    // A method qualifies only if it is static and non-public, returns a
                    // PlainConfigurationSection type and takes exactly one parameter of a
                    // ConfigurationSection type. For example, static MyPlain ToPlain(MySection s)
                    // registers under typeof(MySection).
                    IEnumerable<MethodInfo> methods = containerType.GetMethods(BindingFlags.Static | BindingFlags.NonPublic);

                    foreach (MethodInfo m in methods)
                    {
                        ParameterInfo[] parameters = m.GetParameters();
                        Type resultType = m.ReturnType;

                        if (!typeof(PlainConfigurationSection).IsAssignableFrom(resultType)) continue;
                        if (parameters.Length != 1) continue;

                        Type sectionType = parameters[0].ParameterType;
                        // A second qualifying method for the same parameter type, in any
                        // container, aborts construction.
                        if (simpleConvertors.ContainsKey(sectionType)) throw new InvalidOperationException($"Найден дублированный конвертер для типа {sectionType}");
                        if (!typeof(ConfigurationSection).IsAssignableFrom(sectionType)) continue;

                        // The exact return type becomes TPlainSection, so the delegate type
                        // matches the method signature that CreateDelegate requires.
                        Type boxType = typeof(ConvertorBox<,>).MakeGenericType(sectionType, resultType);
                        IConvertorBox convertor = (IConvertorBox)Activator.CreateInstance(boxType, m);

                        simpleConvertors.Add(sectionType, convertor);
                    }
                }
        }

        PlainConfigurationSection IConfigurationConvertorsService.Convert(ConfigurationSection cfg)
        {
            // Matching is by exact runtime type, so a section of a class derived from a registered
            // parameter type gets null.
            if (!simpleConvertors.TryGetValue(cfg.GetType(), out IConvertorBox convertor)) return null;
            return convertor.Convert(cfg);
        }

        PlainConfiguration IConfigurationConvertorsService.Convert(System.Configuration.Configuration cfg)
        {
            var sections = new List<PlainConfigurationSection>();
            foreach (ConfigurationSection section in cfg.Sections)
            {
                PlainConfigurationSection plain = ((IConfigurationConvertorsService)this).Convert(section);
                if (!(plain is null)) sections.Add(plain);
            }
            return new PlainConfiguration(sections);
        }

        readonly struct ConvertorBox<TSection, TPlainSection> : IConvertorBox
            where TSection : ConfigurationSection
            where TPlainSection : PlainConfigurationSection
        {
            readonly Func<TSection, TPlainSection> convertor;

            public ConvertorBox(MethodInfo method)
            {
                convertor = (Func<TSection, TPlainSection>)method.CreateDelegate(typeof(Func<TSection, TPlainSection>));
            }

            public PlainConfigurationSection Convert(ConfigurationSection section)
            {
                return convertor((TSection)section);
            }
        }

        private interface IConvertorBox
        {
            PlainConfigurationSection Convert(ConfigurationSection section);
        }
    }
}
