/*
 * Internal environment view: provider kind and per-type service availability checks.
 */
using System;

namespace LorreNor.DocumentFlow
{
	interface IProviderEnvironment
	{
		ProviderKind ProviderKind { get; }
		bool CheckServiceIsAvailable(Type type);
	}
}
