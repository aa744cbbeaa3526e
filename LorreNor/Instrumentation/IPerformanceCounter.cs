namespace LorreNor.Instrumentation
{
    /// <summary>
    /// Represents an interface for performance counter object.
    /// </summary>
	public interface IPerformanceCounter
	{
        /// <summary>
        /// Gets category of System performance counter associated with the performance counter.
        /// </summary>
	    string CategoryName { get; }

        /// <summary>
        /// Gets help text for the System performance counter that is associated with the performance counter. 
        /// </summary>
		string CounterHelp { get; }

        /// <summary>
        /// Gets counter name for the System performance counter that is associated with the performance counter.
        /// </summary>
	    string CounterName { get; }

        /// <summary>
        /// Gets or sets an instance name for the System performance counter that is associated with the performance counter.
        /// </summary>
	    string InstanceName { get; set; }

        /// <summary>
        /// Gets or sets a value based on two successive samples.
        /// </summary>
	    long RawValue { get; set; }

        /// <summary>
        /// Вычитает из текущего значения счетчика единицу.
        /// </summary>
        /// <returns>Значение счетчика после вычитания.</returns>
	    long Decrement();

        /// <summary>
        /// Увеличивает текущее значение счетчика на единицу.
        /// </summary>
        /// <returns>Значение счетчика после увеличения.</returns>
	    long Increment();

        /// <summary>
        /// Увеличивает текущее значение счетчика на заданную величину.
        /// </summary>
        /// <param name="value">Значение добавляемое в счетчик.</param>
        /// <returns>Значение счетчика после увеличения.</returns>
	    long IncrementBy(long value);


        /// <summary>
        /// Возвращает параметры инструментирования.
        /// </summary>
        IInstrumentationSettings GetSettings();
	}
}
