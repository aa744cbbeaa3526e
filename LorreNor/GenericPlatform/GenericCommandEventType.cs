/*
 * Kinds of command events: register and unregister pairs for instances, handlers and activators,
 * plus can-execute changes on instances and handlers.
 */
namespace LorreNor.GenericPlatform
{
    /// <summary>Тип события команды.</summary>
    public enum GenericCommandEventType
    {
        /// <summary>
        /// Unknown is zero, so it is the default value of an unset field of this type.
        /// </summary>
        Unknown = 0,
        RegisterCommandInstance = 1,
        UnregisterCommandInstance = 2,
        RegisterCommandHandler = 3,
        UnregisterCommandHandler = 4,
        RegisterCommandActivator = 5,
        UnregisterCommandActivator = 6,
        CommandInstanceChangeCanExecute = 7,
        CommandHandlerChangeCanExecute = 8
    }
}
