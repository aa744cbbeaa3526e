/*
 * Serializable description of a method by name, parameters and result. The engine fills it from
 * constructors and leaves Result null.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform
{
	[Serializable]
	public class GenericMethodSignature
	{
		public GenericMethodSignature(string name, IReadOnlyCollection<GenericParameterInfo> parameters, GenericParameterInfo result)
		{
			Parameters = parameters;
			Name = name;
			Result = result;
		}

		public string Name { get; }
		public IReadOnlyCollection<GenericParameterInfo> Parameters { get; }
		public GenericParameterInfo Result { get; }
	}
}
