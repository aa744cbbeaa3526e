using System;
using System.Collections.Generic;

namespace LorreNor.Templates.Types
{
    /// <summary>
    /// Container of presentation templates as the engine returns it: PresentationTemplate holds
    /// the templates themselves, CurrentTemplate the one chosen (or null).
    /// </summary>
    [Serializable]
    public class PresentationTemplateContainerType : ITemplateContainerType
    {
        public List<PresentationTemplateType> PresentationTemplate { get; set; } = new List<PresentationTemplateType>();

        public string Version { get; set; }
        public string Hash { get; set; }
        public ITemplateType DefaultTemplate { get; set; }
        public ITemplateType CurrentTemplate { get; set; }
        public IList<ITemplateType> Templates { get; } = new List<ITemplateType>();

        public ITemplateContainerType Owner { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Path { get; set; }
    }
}
