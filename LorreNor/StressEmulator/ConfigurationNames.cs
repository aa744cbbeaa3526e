/*
 * XML names the configuration reader matches. The root may carry assemblyModules. The chains
 * element holds chainDefinition elements with strategy children. The methods element holds method
 * elements with name and trigger (weight or iteration), each containing chain elements with a rate
 * and either a chain-definition name or inline strategies.
 */
namespace LorreNor.StressEmulator {
    internal sealed class ConfigurationNames {
        public const string ChainsElement = "chains";
        public const string ChainElement = "chain";
        public const string MethodsElement = "methods";
        public const string MethodElement = "method";
        public const string StrategyElement = "strategy";
        public const string ChainDefinitionElement = "chainDefinition";

        public const string NameAttribute = "name";
        public const string RateAttribute = "rate";
        public const string IterationAttribute = "iterationRate";
        public const string TriggerAttribute = "trigger";
        public const string AssemblyModulesAttribute = "assemblyModules";

        public const string WeightTriggerValue = "weight";
        public const string IterationTriggerValue = "iteration";
    }
}
