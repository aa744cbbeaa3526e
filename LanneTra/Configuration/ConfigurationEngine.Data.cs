/*
 * Read access to configuration data. Variables and template files are fetched by plain name, by
 * key builder or by key, or selected with a Filter, and caching folders are looked up by name.
 */
using System.Collections.Generic;
using LanneTra.Configuration.FileLoader;
using LanneTra.SharedConfig.Configuration.Tracking;

namespace LanneTra.Configuration
{
	public interface IConfigurationData
	{
		IConfigurationVariable<string> GetVariable(string variableName);

		IConfigurationVariable<string> GetVariable(VariableKeyBuilder keyBuilder);

		IConfigurationVariable<string> GetVariable(IConfigurationVariableKey variableKey);

		IEnumerable<IConfigurationVariable<string>> SelectVariables(Filter filter);

		IConfigurationFile GetTemplate(string filename);

		IConfigurationFile GetTemplate(FileKeyBuilder keyBuilder);

		IConfigurationFile GetTemplate(IConfigurationFileKey fileKey);

		IEnumerable<IConfigurationFile> SelectTemplates(Filter filter);

		IConfigurationDirectory GetCachingFolder(string directoryName);
	}
}
