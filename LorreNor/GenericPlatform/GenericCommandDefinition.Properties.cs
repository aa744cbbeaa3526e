/*
 * Exposes the definition's identity and its type-level context; Broker and Parameters are both
 * read through TypeContext, which stays null until Accept assigns it, so both need registration
 * first.
 */
using System.Collections.Concurrent;
using JetBrains.Annotations;


namespace LorreNor.GenericPlatform
{
    public partial class GenericCommandDefinition
    {
        public GenericCommandKey Id { get; private set; }
        public GenericCommandBroker Broker
        {
            get
            {
                return TypeContext.Broker;
            }
        }
        public GenericCommandParameters Parameters
        {
            get
            {
                return TypeContext.CommandParameters;
            }
        }
        internal GenericCommandTypeContext TypeContext { get; private set; }
    }
}
