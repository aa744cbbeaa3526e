/*
 * Binds one subsystem's private id to the shared internal event log, so every entry registered
 * through this instance is tagged with that id. Guid.Empty makes the internal service record the
 * entry as coming from the kernel.
 */
using System;
using LorreNor.Uc.Infrastructure.Interface.Services;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class UcEventLogService : IUcEventLogService
    {
        private readonly Guid subsystemPrivateId;
        private readonly IUcEventLogInternalService ucEventLogInternalService;

        public UcEventLogService(Guid subsystemPrivateId, IUcEventLogInternalService ucEventLogInternalService)
        {
            this.subsystemPrivateId = subsystemPrivateId;
            this.ucEventLogInternalService = ucEventLogInternalService;
        }

        #region Implementation of IUcEventLogService

        /// <summary>
        /// Регистрирует событие в журнале ЕКП 
        /// </summary>
        /// <param name="logEntry">Сообщение журнала</param>
        public void RegisterEntry(UcEventLogEntry logEntry)
        {
            if (logEntry == null) throw new ArgumentNullException("logEntry");
            // The internal service checks the entry's required fields, writes it and shows it if
            // asked.
            ucEventLogInternalService.RegisterEntry(subsystemPrivateId, logEntry);
        }
        #endregion 
    }
}
