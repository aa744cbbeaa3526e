/*
 * Serializable type, name and zero-based position of one parameter within a
 * GenericMethodSignature.
 */
#pragma warning disable 1591

using System;

namespace LorreNor.GenericPlatform
{
	[Serializable]
	public class GenericParameterInfo
	{
		public GenericParameterInfo(Type parameterType, string parameterName, int position)
		{
			ParameterType = parameterType;
			ParameterName = parameterName;
			Position = position;
		}

		public Type ParameterType { get; }
		public string ParameterName { get; }
		public int Position { get; }
	}
}
