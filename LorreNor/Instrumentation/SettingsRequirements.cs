namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Требования к наличию настроек инструментирования.
    /// </summary>
    public enum SettingsRequirements
    {
        /// <summary>
        /// Zero, the default value, is Required. An uninitialised field therefore demands that
        /// settings exist.
        /// </summary>
        Required = 0,
        Optional = 1,
        /// <summary>
        /// Unacceptable means the settings must be absent.
        /// </summary>
        Unacceptable = 2,
    }
}
