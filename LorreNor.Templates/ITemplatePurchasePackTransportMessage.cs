namespace LorreNor.Templates
{
    /// <summary>
    /// The response message of a composer: built by MakeResponse and applied by ComposeWithResponse;
    /// it names the composer that made it, like the request message.
    /// </summary>
    public interface ITemplatePurchasePackTransportMessage
    {
        string PackComposerAddress { get; }
    }
}
