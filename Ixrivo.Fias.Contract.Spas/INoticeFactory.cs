using System;


namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Фабрика экземпляров <see cref="INotice"/> 
    /// </summary>
    public interface INoticeFactory
    {
        /// <summary>
        /// Создать экземпляр <see cref="INotice"/> 
        /// </summary>
        /// <returns></returns>
        INotice Create(Action<IStructuredAddress, IStructuredAddressFactory> fillStructuredAddress = null);
    }
}
