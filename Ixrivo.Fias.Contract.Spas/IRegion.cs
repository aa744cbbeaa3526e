namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Регион
    /// </summary>
    public interface IRegion : IAddressObject
    {
        /// <summary>
        /// Код региона
        /// </summary>
        int RegionCode { get; set; }
    }
}
