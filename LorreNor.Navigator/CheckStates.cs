namespace LorreNor.Navigator
{
    /// <summary>
    /// Состояния галочек в заголовке
    /// </summary>
    internal enum CheckStates : byte
    {
        /// <summary>
        /// Не отображен
        /// </summary>
        Unchecked = 0,
        /// <summary>
        /// Отобржен
        /// </summary>
        Checked = 1,
        /// <summary>
        /// Инвертированый
        /// </summary>
        Invert = 2
    }
}
