using System;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    /// <summary>
    /// Ссылка на прикладной узел.
    /// </summary>
    [Serializable]
    public class NavigationNodeReference
    {
        /// <summary>
        /// Конструктор класса <see cref="NavigationNodeReference" />.
        /// </summary>
        /// <param name="node">Имя (адрес) прикладного узла.</param>
        /// <param name="publicName">Публичное имя прикладного узла.</param>
        /// <param name="required">Обязательный ли узел.</param>
        /// <exception cref="ArgumentNullException"><paramref name="node" /> равен пустой строке или null.</exception>
        public NavigationNodeReference(string node, string publicName, bool required)
        {
            // An empty string also raises ArgumentNullException.
            if (string.IsNullOrEmpty(node))
                throw new ArgumentNullException("node");

            Node = node;
            // Only null falls back to the node name. An empty publicName is kept as it is.
            PublicName = publicName ?? node;
            Required = required;
        }

        /// <summary>
        /// Имя (адрес) прикладного узла.
        /// </summary>
        public string Node { get; private set; }

        /// <summary>
        /// Публичное имя прикладного узла.
        /// </summary>
        public string PublicName { get; private set; }

        /// <summary>
        /// Обязательный ли узел.
        /// </summary>
        public bool Required { get; private set; }
    }
}
