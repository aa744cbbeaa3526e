namespace LorreNor.Regulations
{
    /// <summary>
    /// Defines the alert status of the specific Regulation.
    /// </summary>
    public enum RegulationAlertStatus
    {
        /// <summary>
        /// The alert status of a specific Regulation is on track.
        /// </summary>
        OnTrack = 1,

        /// <summary>
        /// The alert status of a specific Regulation is miss.
        /// </summary>
        Miss = 2,

        /// <summary>
        /// The alert status of a specific Regulation is disaster.
        /// </summary>
        Disaster = 3,

        /// <summary>
        /// The alert status of a specific Regulation is disabled.
        /// </summary>
        Disabled = 4,

        /// <summary>
        /// The alert status of a specific Regulation is failed. 
        /// </summary>
        Failed = 5
    }
}
