/*
 * Holds a column's name, description and list-template URI, each set once by the constructor and
 * only read afterwards.
 */
using System;

namespace LorreNor.Navigator
{
    public sealed class ListBindableColumn {
        public ListBindableColumn(string name, string description, Uri listTemplate) {
            Name = name;
            Description = description;
            ListTemplate = listTemplate;
        }

        public string Name { get; }
        public string Description { get; }
        public Uri ListTemplate { get; }
    }
}
