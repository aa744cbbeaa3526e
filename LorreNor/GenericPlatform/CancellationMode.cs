namespace LorreNor.GenericPlatform
{
    /// <summary>Режим отмены выполнения.</summary>
    [System.Flags]
    internal enum CancellationMode
    {
        /// <summary>Отмена не требуется.</summary>
        None = 0,

        /// <summary>Отложенное завершение.</summary>
        LazyTerminating = 1,

        /// <summary>Немедленное завершение.</summary>
        ImmediatelyTerminating = 2,

        /// <summary>Принудительное завершение.</summary>
        ForceTerminating = 4,

        /// <summary>Вывод из обслуживания.</summary>
        OutOfService = 8,

        /// <summary>Любой режим завершения.</summary>
        Terminating = LazyTerminating | ImmediatelyTerminating | ForceTerminating
    }
}
