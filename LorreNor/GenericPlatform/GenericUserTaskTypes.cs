namespace LorreNor.GenericPlatform
{
    /// <summary>Доступность пользовательской задачи.</summary>
    internal enum GenericUserTaskAvailabilityStatus
    {
        /// <summary>
        /// Invisible hides the task; Unavailable shows it but does not allow it to run.
        /// </summary>
        Available = 0,
        Invisible = 1,
        Unavailable = 2,
        Disabled = Invisible
    }

    /// <summary>Пользовательская задача.</summary>
    /// <param name="runtime">Окружение выполнения задачи.</param>
    public delegate void GenericUserTaskDelegate(GenericUserTaskEnvironment runtime);

    /// <summary>Пользовательская задача с контекстом вызова.</summary>
    /// <param name="runtime">Окружение выполнения задачи.</param>
    /// <param name="callContext">Контекст вызова.</param>
    public delegate void GenericUserTaskDelegate<in TCallContext>(GenericUserTaskEnvironment runtime, TCallContext callContext) where TCallContext : class;

    /// <summary>Значок пользовательской задачи.</summary>
    public enum GenericUserTaskIcon
    {
        /// <summary>
        /// Icon choice for a task; Default is used when none is set.
        /// </summary>
        Default = 0,
        Widgets = 1,
        Regular = 2,
        Analytic = 3,
        Single = 4,
        Transaction = 5,
        List = 6,
        Report = 7,
        ElectronicDocument = 8
    }
}
