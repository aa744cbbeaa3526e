/*
 * Outcome of an XML load: error and alert flags with their messages, and the built elements
 * filtered by an optional path query and type.
 */
using System;
using System.Collections.Generic;

namespace LanneTra.Configuration.FileLoader
{
	public interface IXmlLoaderResult
	{
		bool HasErrors { get; }

		bool HasAlerts { get; }

		IEnumerable<LoggerMessage> GetCriticalMessages();

		IEnumerable<LoggerMessage> GetAlerts();

		IEnumerable<ElementContainer<object>> GetElements(string pathQuery = null, Type elementAssignableType = null);

		IEnumerable<ElementContainer<TElement>> GetElements<TElement>(string pathQuery = null);
	}
}
