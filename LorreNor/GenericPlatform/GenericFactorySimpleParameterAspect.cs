/*
 * Carries the type and name of one constructor parameter; GenericFactoryInstance.TryCreate builds
 * one per parameter.
 */
using System;

namespace LorreNor.GenericPlatform
{
	internal class GenericFactorySimpleParameterAspect : GenericFactoryParameterAspect
	{
		public GenericFactorySimpleParameterAspect(Type parameterType, string parameterName)
		{
			ParameterType = parameterType;
			ParameterName = parameterName;
		}

		public override Type ParameterType { get; }
		public override string ParameterName { get; }
	}
}
