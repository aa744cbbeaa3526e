namespace LorreNor.Instrumentation
{
    /// <devdoc>Merge statistics containers interface.</devdoc>
    /// <typeparam name="TCounters">Specific type of containers.</typeparam>
	public interface IMergeStatisticsCounters<in TCounters>
        where TCounters : StatisticsCounters
    {
        /// <summary>
        /// Синхронизация счетчиков в соответствии с заданным состоянием.
        /// </summary>
        void Merge(TCounters previousCounters);

    }
}
