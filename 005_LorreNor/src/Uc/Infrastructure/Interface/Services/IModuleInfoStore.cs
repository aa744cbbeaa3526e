namespace LorreNor.Uc.Infrastructure.Interface.Services
{
    /// <summary>
    /// Where the module list (the solution profile XML) of a work item is kept.
    /// </summary>
    public interface IModuleInfoStore
    {
        string StoreLocation { get; set; }

        /// <summary>
        /// The solution profile XML, or null when it cannot be read.
        /// </summary>
        string GetModuleListXml();
    }
}
