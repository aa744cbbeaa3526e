/*
 * Base for tokens that keep named string properties and nested tokens keyed by type. Subclasses
 * register entries in their constructors and keep the returned handles. The handles read and write
 * the same dictionaries, as do the read-only Tokens and Properties views. A value later replaced
 * through SetPropertyValue or SetToken is therefore seen everywhere.
 */
using System;
using System.Collections.Generic;

namespace CorLib.GenericWebServices
{
	public class AbstractToken
	{
		private readonly Dictionary<Type, AbstractToken> tokens;
		private readonly Dictionary<string, string> properties;

		protected AbstractToken()
		{
			this.tokens = new Dictionary<Type, AbstractToken>();
			this.properties = new Dictionary<string, string>();
		}

		internal AbstractToken(Dictionary<Type, AbstractToken> tokens, Dictionary<string, string> properties)
		{
			this.tokens = tokens;
			this.properties = properties;
		}

		public IReadOnlyDictionary<Type, AbstractToken> Tokens { get { return this.tokens; } }

		public IReadOnlyDictionary<string, string> Properties { get { return this.properties; } }

		/// <summary>
		/// Add throws ArgumentException for a name already registered, so each name is registered
		/// once per token. The handle stores only the name and looks it up on every access.
		/// </summary>
		protected IParameterValue RegisterProperty(string name, string value)
		{
			this.properties.Add(name, value);
			return new ParameterValue(name, this.properties);
		}

		protected ITokenValue RegisterToken<TToken>(TToken token) where TToken : AbstractToken
		{
			// The key is the type argument, not token.GetType(). A call typed as AbstractToken
			// stores the token under typeof(AbstractToken).
			Type type = typeof(TToken);
			this.tokens.Add(type, (AbstractToken)token);

			return new TokenValue(type, this.tokens);
		}

		internal IParameterValue SetPropertyValue(Type propertyType, string name, string value)
		{
			// Unlike RegisterProperty, the indexer adds a missing name or overwrites an existing
			// one without throwing.
			this.properties[name] = value;

			return new ParameterValue(name, this.properties);
		}

		internal ITokenValue SetToken(Type typeofToken, AbstractToken token)
		{
			this.tokens[typeofToken] = token;

			return new TokenValue(typeofToken, this.tokens);
		}

		private class ParameterValue : IParameterValue
		{
			private readonly string propertyName;
			private readonly IDictionary<string, string> parameters;

			public ParameterValue(string propertyName, IDictionary<string, string> parameters)
			{
				this.propertyName = propertyName;
				this.parameters = parameters;
			}

			public string Value
			{
				get { return this.parameters[propertyName]; }
				set { this.parameters[propertyName] = value; }
			}
		}

		private class TokenValue : ITokenValue
		{
			private readonly Type typeOfToken;
			private readonly IDictionary<Type, AbstractToken> tokens;

			public TokenValue(Type typeOfToken, IDictionary<Type, AbstractToken> tokens)
			{
				this.typeOfToken = typeOfToken;
				this.tokens = tokens;
			}

			public TParameterType GetValue<TParameterType>() where TParameterType : AbstractToken
			{
				// The cast through object compiles for any TParameterType. It throws
				// InvalidCastException when the stored token is not of that type.
				return (TParameterType)(object)this.tokens[this.typeOfToken];
			}

			public void SetValue<TParameterType>(TParameterType value) where TParameterType : AbstractToken
			{
				this.tokens[this.typeOfToken] = value;
			}
		}

		public interface IParameterValue
		{
			string Value { get; set; }
		}

		public interface ITokenValue
		{
			TParameterType GetValue<TParameterType>() where TParameterType : AbstractToken;

			void SetValue<TParameterType>(TParameterType value) where TParameterType : AbstractToken;
		}
	}
}
