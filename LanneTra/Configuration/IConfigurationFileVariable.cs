using System;

namespace LanneTra.Configuration
{
	/// <summary>
	/// šī interfeisa objekti satur informāciju par konfigurācijas faila mainīgo. 
	/// </summary>
	public interface IConfigurationFileVariable
	{
		/// <summary>
		/// šī mainīgā vārds. 
		/// </summary>
		string VariableName { get; }

		/// <summary>
		/// faila reālā definētā mainīgā rindiņas detaļa, kurā atrodas mainīgais. 
		/// </summary>
		int Line { get; }

		/// <summary>
		/// konkrētā mainīgā izteiksmes sākuma pozīcija norādītajā rindiņā. norāde notiek simbolos. 
		/// </summary>
		int Start { get; }

		/// <summary>
		/// konkrētā mainīgā izteiksmes simbolu, ko aizņem šīs mainīgais 1 rinidiņā, skaits, 
		/// </summary>
		int Length { get; }

		/// <summary>
		/// mainīgā definēšanā izmantotā izteiksme, no kuras izlasāms <see cref="VariableName"/>, <see cref="Start"/>, <see cref="Length"/> un <see cref="Line"/>
		/// värtības
		/// </summary>
		string Exp { get; }

		/// <summary>
		/// šī mainīgā vērtības datņu nosaukti un saturs, kuri var tikt izmantoti mainīgo konfigurāciju noteikšanā, 
		/// </summary>
		IConfigurationVariable<string> Variable { get; }

		/// <summary>
		/// šī mainīgā faktiskā vērtība
		/// </summary>
		string VariableValue { get; }

		/// <summary>
		/// uzstāda aktuālo šī mainīgā vērtību. 
		/// </summary>
		void SetVariableValue(string variableValue);
	}

	/// <summary>
	/// Internal side of a file variable. The engine binds the resolved variable, or records the
	/// error, after scanning.
	/// </summary>
	interface IConfigurationFileVariableInternal: IConfigurationFileVariable
	{
		IConfigurationVariableKey VariableKey { get; }

		ConfigurationVariableAttributes VariableAttributes { get; }

		void SetVariable(IConfigurationVariable<string> variable);

		void SetError(Exception exception); 
	}

}
