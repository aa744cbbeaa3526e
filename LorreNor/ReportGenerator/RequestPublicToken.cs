using System;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Шестнадцатеричный токен, описывающий заявку на генерацию отчета.
	/// </summary>
	[Serializable]
	public struct RequestPublicToken : IEquatable<RequestPublicToken>
	{
		/// <summary>
		/// This is the format tag at the head of the serialized token. ParsePublicToken accepts
		/// only this exact value.
		/// </summary>
		internal const string PublicTokenType = "RRT-PU-0";

		private readonly string tokenFormat;
		private readonly string factoryName;
		/// <summary>
		/// This field is never set by parsing, which always passes 0, so a parsed token keeps 0
		/// here.
		/// </summary>
		private readonly long privateKey;
		private readonly Guid publicId;

		private RequestPublicToken(string tokenFormat, string factoryName, long privateKey, Guid publicId)
		{
			this.tokenFormat = tokenFormat;
			this.factoryName = factoryName;
			this.publicId    = publicId;
			this.privateKey  = privateKey;
		}

		internal static RequestPublicToken CreatePublicToken(string factoryName, long privateKey, Guid publicId)
		{
			return new RequestPublicToken(PublicTokenType, factoryName, privateKey, publicId);
		}

		/// <summary>
		/// The expected shape is "RRT-PU-0|factory|guid", split into exactly three parts by '|'. If
		/// the factory name contains '|', the part count is wrong and the string is rejected.
		/// Guid.Parse throws FormatException on a malformed third part.
		/// </summary>
		public static RequestPublicToken ParsePublicToken(string serializedToken)
		{
			if(string.IsNullOrEmpty(serializedToken))
				throw new ArgumentNullException(nameof(serializedToken));
			string[] parts = serializedToken.Split('|');
			if(parts.Length != 3)
				throw new ArgumentException("Неправильный формат строки токена", nameof(serializedToken));
			string publicFormat = parts[0];
			string factoryName = parts[1];
			string privateKey = parts[2];
			if(!PublicTokenType.Equals(publicFormat))
				throw new ArgumentException("Данная версия сериализованного формата публичного токена не поддерживается");
			if(string.IsNullOrEmpty(factoryName))
				throw new ArgumentException("Сериализованный публичный токен не содержит имя фабрики");
			Guid publicId = Guid.Parse(privateKey);
			// Equals compares the private key, so a parsed token with key 0 differs from a
			// server-created token whose key is not 0, even with the same factory and id.
			return new RequestPublicToken(publicFormat, factoryName, 0L, publicId);
		}

		public static bool operator ==(RequestPublicToken left, RequestPublicToken right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(RequestPublicToken left, RequestPublicToken right)
		{
			return !left.Equals(right);
		}

		/// <summary>
		/// Возвращается <see langword="true"/> если данный токен не задает публичный идентификатор или не содержит имени фабрики.
		/// </summary>
		public bool IsUndefined
		{
			// Without a factory name the token is undefined, regardless of the other fields. With
			// a name, it is undefined only when both the key and the id are empty.
			get { return string.IsNullOrEmpty(factoryName) || (privateKey == 0 && Guid.Empty.Equals(publicId)); }
		}

		/// <summary>
		/// Имя фабрики, которой был создан данный токен при регистрации заявки.
		/// </summary>
		public string FactoryName
		{
			get { return factoryName; }
		}

		/// <summary>
		/// Публичный идентификатор заявки.
		/// <para>-Внимание! Публичный идентификатор является доступным клиентскому приложению, соответственно
		/// передача его кому-нибудь эквивалентно предоставлению доступа к заявке.</para>
		/// </summary>
		public Guid PublicId
		{
			get { return publicId; }
		}

		internal string TokenFormat
		{
			get { return tokenFormat; }
		}

		internal long PrivateKey
		{
			get { return privateKey; }
		}

		public override bool Equals(object obj)
		{
			if (obj == null) return false;
			return obj is RequestPublicToken && Equals((RequestPublicToken) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// The key is hashed when it is not 0, and the id is hashed otherwise. Equal tokens
				// have equal key and id values, so equal tokens still hash alike.
				var hashCode = privateKey != 0L ? privateKey.GetHashCode() : publicId.GetHashCode();
				hashCode = (hashCode * 397) ^ (tokenFormat != null ? tokenFormat.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (factoryName != null ? factoryName.GetHashCode() : 0);
				return hashCode;
			}
		}

		/// <summary>
		/// Данный метод помечен как устаревший: необходим переход на метод <see cref="ConvertToString" />.
		/// </summary>
		[Obsolete("Используйте метод ConvertToString", true)]
		public string ConverToString()
		{
			return ConvertToString();
		}

		/// <summary>
		/// Получение публичного токена в виде строки.
		/// </summary>
		/// <remarks><see cref="IReportService.RegisterRequest"/>.</remarks>
		/// <returns>Значение публичного токена.</returns>
		public string ConvertToString()
		{
			// The private key is left out of the string, so a round trip through ParsePublicToken
			// gives back a token with key 0.
			if (string.IsNullOrEmpty(factoryName) || Guid.Empty.Equals(publicId))
				throw new InvalidReportRequestTokenException("Нельзя преобразовать описатель заявки в строку, т.к. имя фабрики или публичный идентификатор не определены");
			return string.Concat(PublicTokenType, "|", factoryName, "|", publicId);
		}

		public bool Equals(RequestPublicToken other)
		{
			return string.Equals(tokenFormat, other.tokenFormat) && string.Equals(factoryName, other.factoryName) && privateKey == other.privateKey && publicId.Equals(other.publicId);
		}
	}

	public class ReportSelectFilter
	{
		public string CollectionId
		{
			get;
			set;
		}
	}
}
