/*
 * Holds the build state of one candidate element: the building returned by the factory, the
 * element returned by the build step, the binding under which the building was set, a state that
 * starts at Initial and a message list.
 */
using System.Collections.Generic;

namespace LanneTra.Configuration.FileLoader
{
    internal sealed class ElementBuilder
    {
        public readonly ElementContext Context;
        public readonly FactoryAdapter Factory;
        public readonly List<LoggerMessage> Messages;

        public ElementBuilderState State;

        private object building;
        public ElementBindingContext ParentBinding;

        private object element;

        public ElementBuilder(ElementContext context, FactoryAdapter factory)
        {
            Context = context;
            Factory = factory;
            Messages = new List<LoggerMessage>();
            State = ElementBuilderState.Initial;
        }

        public object GetBuilding()
        {
            return building;
        }

        public object GetElement()
        {
            return element;
        }

        /// <summary>
        /// Building and ParentBinding are set together, so ParentBinding records which parent
        /// binding produced the current building.
        /// </summary>
        public void SetBuilding(object value, ElementBindingContext parentBinding)
        {
            building = value;
            ParentBinding = parentBinding;
        }

        public void SetElement(object value)
        {
            element = value;
        }
    }
}
