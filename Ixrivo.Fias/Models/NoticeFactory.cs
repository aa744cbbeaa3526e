/*
 * Builds a notice whose only pre-filled part is its address holder, whose structured address comes
 * from the injected structured-address factory with the caller's optional fill callback.
 */
using Ixrivo.Fias.Contract.Spas;
using System;

namespace Ixrivo.Fias.Models
{
    /// <inheritdoc cref="INoticeFactory"/>
    internal class NoticeFactory : INoticeFactory
    {
        /// <summary>
        /// Фабрика <see cref="IStructuredAddressFactory"/>
        /// </summary>
        protected IStructuredAddressFactory StructuredAddressFactory { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="structuredAddressFactory">Фабрика <see cref="IStructuredAddressFactory"/></param>
        public NoticeFactory(IStructuredAddressFactory structuredAddressFactory)
        {
            // Kept for use by every Create call.
            StructuredAddressFactory = structuredAddressFactory;
        }

        /// <inheritdoc/>
        public INotice Create(Action<IStructuredAddress, IStructuredAddressFactory> fillStructuredAddress = null)
        {
            // Sender, type, request and holder fields stay at their defaults; the callback, null
            // included, is passed on unchanged.
            return new NoticeImplementation()
            {
                Address = new NoticeAddressImplementation()
                { 
                    Address = StructuredAddressFactory.CreateStructuredAddress(fillStructuredAddress) 
                }
            };
        }
    }
}
