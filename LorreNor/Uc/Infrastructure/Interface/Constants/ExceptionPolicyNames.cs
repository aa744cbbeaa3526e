/*
 * Holds exception policy locations as logicalCatalog paths.
 */
namespace LorreNor.Uc.Infrastructure.Interface.Constants
{
    public class ExceptionPolicyNames
    {

        /// <summary>
        /// Every constant except UnifiedClientMessages starts with this text, written out in full.
        /// </summary>
        private const string FixedPart = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/";

        public const string CreateProviders = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/CreateProviders";

        public const string InitializeSubsystem = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/InitializeSubsystem";

        public const string SubsystemProvidersWorking = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemProvidersWorking";
        public const string SubsystemTreeNodesWorking = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemTreeNodesWorking";
        public const string SubsystemWindowWorking = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/SubsystemWindowWorking";

        /// <summary>
        /// This one ends in Internal, not in its field name, unlike the constants above.
        /// </summary>
        public const string UnifiedClient = "logicalCatalog://SystemCatalog/CSC/StrategyChains/ExceptionHandling.Uc.Config/Internal";

        /// <summary>
        /// It sits under the DmCatalog root rather than the SystemCatalog prefix, so beyond the
        /// scheme it shares no prefix with the others.
        /// </summary>
        public const string UnifiedClientMessages = "logicalCatalog://DmCatalog/StaticMetadata/StrategyChains/UnifiedClient.ExceptionHandling.Messages.Config/MadeUfMessage";

        public ExceptionPolicyNames()
        {
        }
    }
}
