using System;

namespace LanneTra.Configuration.Log
{
	/// <summary>
	/// Журнал в консоль: ошибки и предупреждения - в поток ошибок, остальное - в стандартный вывод.
	/// </summary>
	public sealed class ConsoleLogWriter : ILogWriter
	{
		public void Info(string message) => Console.Out.WriteLine(message);

		public void Warn(string message) => Console.Error.WriteLine(message);

		public void Error(string message) => Console.Error.WriteLine(message);

		public void Verbose(string message) => Console.Out.WriteLine(message);
	}
}
