namespace Ixrivo.Fias.Contract.Spas
{
    /// <summary>
    /// Статус задачи запроса истории
    /// </summary>
    public interface IFetchChangesTaskStatus
    {
        /// <summary>
        /// Whether the history task has finished; BlockCount is the number of blocks produced so
        /// far.
        /// </summary>
        bool Completed { get; }

        /// <summary>
        /// Количество сформированных блоков истории
        /// </summary>
        int BlockCount { get;  }
    }
}
