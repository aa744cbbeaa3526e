namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Represents a service that allows to manage counters.
    /// </summary>
    public interface IPerformanceCountersService
    {
        /// <summary>
        /// Returns the counters associated with the type.
        /// </summary>
        /// <typeparam name="T">The type to search for.</typeparam>
        /// <returns>The counters.</returns>
        IPerformanceCounter Get<T>();


        /// <summary>
        /// Returns the counters associated with the type and instance.
        /// </summary>
        /// <typeparam name="T">The type to search for.</typeparam>
        /// <param name="instanceName">The instance to search for.</param>
        /// <returns>The counters.</returns>
        /// <remarks>This method is useful when there is a need in counter per instance.
        /// It allows to avoid dynamic creation of counters.</remarks>
        IPerformanceCounter Get<T>(string instanceName);
    }
}
