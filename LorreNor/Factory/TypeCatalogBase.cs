using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace LorreNor.Factory
{
    /// <summary>
    /// Каталог типов сборки: набор фабрик типов одной группы. Наследники находятся в сборках <see cref="FactoryService"/>
    /// и создаются конструктором без параметров.
    /// </summary>
    public abstract class TypeCatalogBase
    {
        private readonly TypeFactory[] factories;

        protected TypeCatalogBase(string name, GroupAspect aspect, TypeFactory[] factories)
        {
            this.Name = name ?? string.Empty;
            this.Aspect = aspect;
            this.factories = (factories ?? throw new ArgumentNullException(nameof(factories))).ToArray();
        }

        public string Name { get; }

        public GroupAspect Aspect { get; }

        public IEnumerable<TypeFactory> Factories => this.factories;
    }
}
