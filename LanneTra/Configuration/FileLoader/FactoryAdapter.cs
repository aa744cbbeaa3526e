/*
 * Untyped base for element factories, recording the building, element and parent types, the query,
 * whether inner XML is wanted and the reflected factory and build methods. It declares the two
 * steps that the generic subclass implements. Callers can inspect and report on an adapter through
 * these fields without knowing its type arguments.
 */
namespace LanneTra.Configuration.FileLoader
{
    using System;
    using System.Reflection;

    internal abstract class FactoryAdapter : IEquatable<FactoryAdapter>
    {
        public readonly Type BuildingType;
        public readonly Type ElementType;
        public readonly Type ParentType;
        public readonly XmlLoaderQuery Query;
        public readonly bool IsNeedInnerXml;
        public readonly MethodInfo FactoryMethodInfo;
        public readonly MethodInfo BuildMethodInfo;

        public abstract bool TryCreateBuilding(object parent, ElementContext context,
                                               ParserLoggerContainer logger,
                                               string configurationFilePath,
                                               out object building);

        public abstract bool TryBuild(object building, ElementContext context,
                                      ParserLoggerContainer logger,
                                      string configurationFilePath,
                                      out object element);

        public abstract bool Equals(FactoryAdapter other);

        protected FactoryAdapter(MethodInfo factoryMethodInfo,
                                  MethodInfo buildMethodInfo,
                                  Type buildingType,
                                  Type elementType,
                                  Type parentType,
                                  XmlLoaderQuery query,
                                  bool isNeedInnerXml)
        {
            FactoryMethodInfo = factoryMethodInfo;
            BuildMethodInfo = buildMethodInfo;
            BuildingType = buildingType;
            ElementType = elementType;
            ParentType = parentType;
            Query = query;
            IsNeedInnerXml = isNeedInnerXml;
        }

        /// <summary>
        /// Returns the building unchanged, so the final element is the same object the factory
        /// created; TElement serves as both the building and the element type.
        /// </summary>
        public static TElement DefaultBuild<TElement>(BuildContext<TElement> context)
        {
            return context.Building;
        }
    }
}
