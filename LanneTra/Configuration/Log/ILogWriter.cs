/*
 * Log output at info, warning, error and verbose levels.
 */
namespace LanneTra.Configuration.Log
{
	public interface ILogWriter
	{
		void Info(string message);

		void Warn(string message);

		void Error(string message);

		void Verbose(string message);
	}
}
