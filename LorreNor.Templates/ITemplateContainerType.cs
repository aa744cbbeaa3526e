/*
 * A template that holds other templates, exposing version, hash, default and current entries, and
 * the full list.
 */
using System.Collections.Generic;

namespace LorreNor.Templates
{

    public interface ITemplateContainerType : ITemplateType
    {
        string Version { get; }


        string Hash { get; }


        ITemplateType DefaultTemplate { get; }


        ITemplateType CurrentTemplate { get; }


        IList<ITemplateType> Templates { get; }
    }
}
