/*
 * Transport message carrying the pack composer address as a plain string.
 */
namespace LorreNor.Templates
{
    public interface ITemplateOrderPackTransportMessage
    {
        string PackComposerAddress { get; }
    }
}
