namespace LorreNor.Regulations
{
    /// <summary>
    /// Defines the alert status of the specific task.
    /// </summary>
    public enum TaskAlertStatus
    {
        /// <summary>
        /// The alert status of a specific task is not started.
        /// </summary>
        NotStarted = 0,

        /// <summary>
        /// The alert status of a specific task is on track.
        /// </summary>
        OnTrack = 1,

        /// <summary>
        /// The alert status of a specific task is miss.
        /// </summary>
        Miss = 2,

        /// <summary>
        /// The alert status of a specific task is disaster.
        /// </summary>
        Disaster = 3,

        /// <summary>
        /// The alert status of a specific task is disabled.
        /// </summary>
        Disabled = 4,

        /// <summary>
        /// The alert status of a specific task is failed.
        /// </summary>
        Failed = 5,

        /// <summary>
        /// The alert status of a specific task is rejected
        /// </summary>
        Rejected = 6
    }
}
