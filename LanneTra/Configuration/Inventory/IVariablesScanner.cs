/*
 * Scans a stream, appending found variables and errors to caller-supplied lists.
 */
using System.Collections.Generic;
using System.IO;

namespace LanneTra.Configuration.Inventory
{
	internal interface IVariablesScanner
	{
		string Name { get; }

		void Scan(Stream stream, List<FoundVariable> variables, List<FoundVariableError> errors);
	}
}
