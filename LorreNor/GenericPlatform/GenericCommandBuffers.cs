/*
 * Fixes the element type of the command buffer to instances, handlers and activators. Only the
 * instance buffer can be seeded from an element snapshot; the other two always start with an empty
 * list.
 */
namespace LorreNor.GenericPlatform
{
    internal sealed class GenericCommandInstances :
        GenericCommandBuffer<GenericCommandInstance>
    {
        public GenericCommandInstances()
        {
        }

        public GenericCommandInstances(IGenericCommandElements<GenericCommandInstance> commandElements)
            : base(commandElements)
        {
        }
    }

    internal sealed class GenericCommandHandlers :
        GenericCommandBuffer<GenericCommandHandler>
    {
        public GenericCommandHandlers()
        {
        }
    }

    internal sealed class GenericCommandActivators :
        GenericCommandBuffer<GenericCommandActivator>
    {
        public GenericCommandActivators()
        {
        }
    }
}
