namespace LorreNor.GenericHost
{
    /// <summary>Этот перечислитель содержит возможные процедуры Host-процесса</summary>
    public enum HostingOperation
    {
        /// <summary>Этот член предназначен для перезагрузки host-приложения</summary>
        Reload      = 1,

        /// <summary>Этот член предназначен для завершения host-приложения</summary>
        ShutDown    = 2,

        /// <summary>
        /// Завершение работы приложения без перезапуска (например, при потере SSO-токена).
        /// </summary>
        Finish      = 3
    }
}
