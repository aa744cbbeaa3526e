/*
 * Holds the private subsystem identifier for the unified client.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class PrivateSubsystemsNames
    {
        public const string UnifiedClientSubsystem = "PrivSS: UC";
    }
}
