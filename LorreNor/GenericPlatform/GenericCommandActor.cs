/*
 * Adds to a command element the async mode, which must not be null, and a selector, stored without
 * a null check, that activators use to decide which command instances apply.
 */
using System;

namespace LorreNor.GenericPlatform
{
    public abstract class GenericCommandActor : GenericCommandElement
    {
        internal GenericCommandActor(GenericCommandDefinition commandDefinition, GenericCommandOwner owner, string name, GenericCommandAsyncMode asyncMode, GenericCommandSelector commandSelector)
            : base(commandDefinition, name, owner)
        {
            AsyncMode = asyncMode ?? throw new ArgumentNullException(nameof(asyncMode));
            CommandSelector = commandSelector;
        }

        public GenericCommandAsyncMode AsyncMode
        {
            get;
        }

        internal GenericCommandSelector CommandSelector
        {
            get;
        }
    }
}
