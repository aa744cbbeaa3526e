using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Сервис работы с информацией о потоках ПП.
    /// </summary>
    internal class SubsystemWorkItemInfoService
    {
        /// <summary>
        /// Конструктор сервиса работы с информацией о потоках ПП.
        /// </summary>
        /// <param name="privateInfo">Информация о подсистеме.</param>
        public SubsystemWorkItemInfoService(PrivateSubsystemInstanceInfo privateInfo)
        {
            this.PrivateInfo = privateInfo;
        }

        /// <summary>
        /// Subsystem info given at construction. It is never reassigned, though it may be null if
        /// null was passed.
        /// </summary>
        internal PrivateSubsystemInstanceInfo PrivateInfo { get; }
    }
}
