namespace LorreNor.Navigator
{
    /// <summary>
    /// Определяет состояние подключения к спискам Navigator'а
    /// </summary>
    public enum ConnectedListStates
    {
        /// <summary>
        /// Запрос списков Navigator'а невозможен.
        /// </summary>
        Unavailable,
        /// <summary>
        /// Запрос списков Navigator'а возможен, но из-за ошибки подключение не установлено.
        /// </summary>
        NotConnected,
        /// <summary>
        /// Подключение к спискам Navigator'а установлено.
        /// </summary>
        Connected
    }
}
