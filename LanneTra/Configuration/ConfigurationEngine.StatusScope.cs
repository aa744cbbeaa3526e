/*
 * Stages of the configuration engine, with Incorrect below Initial.
 */
namespace LanneTra.Configuration
{
	public enum ConfigurationEngineStatus
	{
		Incorrect = -1, 
		Initial = 0, 
		Initialized = 1, 
		Configured = 2, 
	}
}
