using LorreNor.Shared;

namespace LorreNor.ReportGenerator
{
    /// <summary>
    /// Окружение для выполнения блока. <br/>
    /// На данный момент, содержит в себе общее состояние (данные сложного блока работают
    /// с дочерними блоками через него)
    /// </summary>
    public sealed class ReportUnitEnvironment
    {
        /// <summary>
        /// Internal, so only this assembly creates environments. Services is set once here and
        /// never reassigned.
        /// </summary>
        internal ReportUnitEnvironment(IReadOnlyServiceCollection services)
        {
            Services = services;
        }

        /// <summary>
        /// Доступ к общему состоянию приложения
        /// </summary>
        public IReadOnlyServiceCollection Services { get; }
    }
}
