/*
 * Exposes the base template address and the pack composer address as URIs.
 */
using System;

namespace LorreNor.Templates
{
    public interface ITemplateContainerPackParameters
    {
        Uri BaseTemplateAddress { get; }

        Uri PackComposerAddress { get; }
    }
}
