using LorreNor.Uc.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Lists the modules of the solution profile kept in the work item's
    /// <see cref="IModuleInfoStore"/>, in either profile version.
    /// </summary>
    public class XmlStreamDependentModuleEnumerator : IModuleEnumerator
    {
        [ServiceDependency]
        public IModuleInfoStore ModuleInfoStore { get; set; }

        public IModuleInfo[] EnumerateModules()
        {
            string xml = ModuleInfoStore == null ? null : ModuleInfoStore.GetModuleListXml();
            if (string.IsNullOrEmpty(xml))
                return new IModuleInfo[0];
            ISolutionProfileParser parser = xml.Contains(SolutionProfileV2Parser.Namespace)
                ? (ISolutionProfileParser)new SolutionProfileV2Parser()
                : new SolutionProfileV1Parser();
            return parser.Parse(xml);
        }
    }
}
