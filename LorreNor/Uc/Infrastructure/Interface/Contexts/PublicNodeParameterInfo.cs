/*
 * An immutable, serializable value pairing a parameter name with a required flag; the public
 * constructor forwards to a private one that rejects a null or empty name.
 */
using System;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	[Serializable]
	public struct PublicNodeParameterInfo
	{
		private readonly string name;
		private readonly bool required;

		public PublicNodeParameterInfo(string name, bool required)
			:
			this(name, (Type)null, required)
		{
		}

		private PublicNodeParameterInfo(string name, Type type, bool required)
		{
			// A default instance of this struct skips this check, so its Name is null.
			if (String.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");

			this.name = name;
			this.required = required;
		}

		public string Name
		{
			get
			{
				return name;
			}
		}

		public bool Required
		{
			get
			{
				return required;
			}
		}
	}
}
