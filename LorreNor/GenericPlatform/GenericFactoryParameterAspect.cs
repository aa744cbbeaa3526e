/*
 * Base for the name and type pair that describes one parameter for rules to satisfy.
 */
using System;

namespace LorreNor.GenericPlatform
{
	internal abstract class GenericFactoryParameterAspect : IGenericFactoryParameterAspect
	{
		public abstract Type ParameterType { get; }
		public abstract string ParameterName { get; }
	}
}
