#nullable enable

namespace LorreNor.GenericPlatform
{
    /// <summary>Publisher.</summary>
    public interface IGenericNetHost
    {
        /// <summary>Publish&amp;registration endpoint.</summary>
        IGenericNetHost Publish<TServiceContract, TService>(string? name = null, string? version = null, bool supportsReverseCalls = false) where TService : TServiceContract;

        /// <summary>Unpublish&amp;unregistration endpoint.</summary>
        IGenericNetHost Unpublish<TServiceContract>(string? name = null, string? version = null);

        /// <summary>Subscribe&amp;registration listener.</summary>
        IGenericNetHost Subscribe<TServiceContract>(string? name = null, string? version = null, string? domain = null);

        /// <summary>Unsubscribe&amp;unregistration listener.</summary>
        IGenericNetHost Unsubscribe<TServiceContract>(string? name = null, string? version = null, string? domain = null);
    }
}
