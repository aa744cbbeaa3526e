/*
 * Holds the resource manager identifier string; its empty constructor does nothing.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class ResourceManagerNames
    {

        public const string UnifiedClient = "RecourceManager: LorreNor.Uc.Infrastructure.Resources";

        public ResourceManagerNames()
        {
        }

    }
}
