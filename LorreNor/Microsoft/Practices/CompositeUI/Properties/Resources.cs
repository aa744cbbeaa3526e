/*
 * Supplies fixed English message formats for the composite UI classes, each with a {0} placeholder
 * that callers fill with string.Format.
 */
namespace Microsoft.Practices.CompositeUI.Properties
{
    /// <summary>
    /// Messages of the composite UI classes.
    /// </summary>
    internal static class Resources
    {
        internal static string StaticCommandHandlerNotSupported
        {
            get { return "The command handler '{0}' is static; only instance methods can handle commands."; }
        }

        internal static string ServiceMissing
        {
            get { return "The service {0} is not registered."; }
        }

        internal static string DuplicateKey
        {
            get { return "An item with the id '{0}' is already in the collection."; }
        }
    }
}
