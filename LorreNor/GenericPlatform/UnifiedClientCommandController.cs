/*
 * Generic base for controllers of UnifiedClientCommandDefinition types that have a parameterless
 * constructor; it passes the async mode to GenericCommandController.
 */
namespace LorreNor.GenericPlatform
{
    public abstract class UnifiedClientCommandController<TCommandDefinition> : GenericCommandController<TCommandDefinition>
        where TCommandDefinition : UnifiedClientCommandDefinition, new()
    {
        #region .ctor

        protected UnifiedClientCommandController(GenericCommandAsyncMode asyncMode)
            : base(asyncMode)
        {
        }

        #endregion
    }
}
