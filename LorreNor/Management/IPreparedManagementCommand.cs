using System.Collections.Generic;

namespace LorreNor.Management
{
    /// <summary>
    /// A successor of the interface IManagementCommand.
    /// </summary>
    public interface IPreparedManagementCommand : IManagementCommand
    {
        /// <summary>
        /// Tries to execute a command in the current context.
        /// </summary>
        /// <remarks>The method is used for working with GenericPlatform and should be used for new developments. Using it can
        /// eliminate the need for binding to the specific format of the context.</remarks>
        bool TryExecuteCommand(List<KeyValuePair<string, object>> inContext, List<KeyValuePair<string, object>> outContext);
    }
}
