using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает токен операции.
	/// </summary>
	/// <remarks>
	/// Применяется для связи между клиентом вызвавшим операцию и условно завершившись по достижению перехода в командное состояние
	/// и операцией в состоянии обработки после наступления перехода в командное состояние.
	/// </remarks>
	[Serializable]
	public struct OperationToken : IEquatable<OperationToken>
	{
		/// <summary>
		/// Публичный идентификатор ведомственного бизнес-экземпляра.
		/// </summary>
		private readonly Guid operationId;

		/// <summary>
		/// Внутренний ключ ведомственного бизнес-экземпляра.
		/// </summary>
		private readonly long operationKey;

		/// <summary>
		/// Creates an new instance of <see cref="OperationToken"/>.
		/// </summary>
		/// <param name="operationId">Публичный идентификатор операции.</param>
		/// <param name="operationKey">Внутренний ключ операции.</param>
		internal OperationToken(Guid operationId, long operationKey)
		{
			// The checks run in order: the key and id must agree, then the key must be a valid
			// operation key, then the id must be valid or undefined.
			if (!IdentifierHelpers.IsConsistent(operationKey, operationId))
				throw new ArgumentException("Публичный: [" + operationId + "] и приватный идентификаторы [" + operationKey + "] не консистентны.");

			if (!IdentifierHelpers.IsValid(LorreNor.GenericPlatform.IdentifierType.Document, operationKey))
				throw new InvalidKeyTypeException("Идентификатор не является идентификатором операции",
					operationKey, (byte)LorreNor.GenericPlatform.IdentifierType.Document);

			// An undefined id passes this check, but the key above must always be valid.
			if (!IdentifierHelpers.IsValidOrUndefined(LorreNor.GenericPlatform.IdentifierType.Document, operationId))
				throw new InvalidIdentifierException("Идентификатор не является идентификатором операции", 0,
					operationId, (byte)LorreNor.GenericPlatform.IdentifierType.Document);

			this.operationKey = operationKey;
			this.operationId = operationId;
		}

		/// <summary>
		/// Creates an new instance of <see cref="OperationToken"/>.
		/// </summary>
		/// <param name="operationKey">Внутренний ключ операции.</param>
		internal OperationToken(long operationKey)
		{
			if (!IdentifierHelpers.IsValid(LorreNor.GenericPlatform.IdentifierType.Document, operationKey))
				throw new InvalidKeyTypeException("Идентификатор не является идентификатором операции",
					operationKey, (byte)LorreNor.GenericPlatform.IdentifierType.Document);

			this.operationKey = operationKey;
			// A key-only token has an empty id, so HasPublicId is false.
			this.operationId = Guid.Empty;
		}

		/// <summary>
		/// Gets внутренний ключ операции.
		/// </summary>
		internal long OperationKey
		{
			get { return this.operationKey; }
		}

		/// <summary>
		/// Gets публичный идентификатор операции.
		/// </summary>
		public Guid OperationId
		{
			get { return this.operationId; }
		}

		/// <summary>
		/// Gets признак токен операции имеет публичный идентификатор операции.
		/// </summary>
		public bool HasPublicId
		{
			get { return this.operationId != Guid.Empty; }
		}

		/// <summary>
		/// Returns а value indicating whether the current <see cref="OperationToken"/> is equal to another <see cref="OperationToken"/>.
		/// </summary>
		/// <param name="token">An <see cref="OperationToken"/> to compare with this <see cref="OperationToken"/>.</param>
		/// <returns>True if current <see cref="OperationToken"/> equals to other; otherwise, false.</returns>
		public bool EqualsByKey(OperationToken token)
		{
			// This ignores the id. A key-only token and a full token for the same operation are
			// equal here, but not under == or Equals, which compare both fields.
			return this.operationKey == token.operationKey;
		}

		/// <summary>
		/// Returns а value indicating whether the current <see cref="OperationToken"/> is equal to another <see cref="OperationToken"/>.
		/// </summary>
		/// <param name="token">An <see cref="OperationToken"/> to compare with this <see cref="OperationToken"/>.</param>
		/// <returns>True if current <see cref="OperationToken"/> equals to other; otherwise, false.</returns>
		public bool EqualsById(OperationToken token)
		{
			// Two key-only tokens for different operations both have empty ids, so this returns
			// true for them.
			return this.operationId == token.operationId;
		}

		#region Операторы

		/// <summary>
		/// Returns а value indicating whether the current <see cref="OperationToken"/> is equal to a specified object.
		/// </summary>
		/// <param name="obj">An <see cref="Object"/> to compare with this <see cref="OperationToken"/>.</param>
		/// <returns>True if current <see cref="OperationToken"/> equals to obj; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Null and boxed values of any other type are never equal to a token.
			if (obj == null)
				return false;

			if (!(obj is OperationToken))
				return false;

			var otherStruct = (OperationToken)obj;
			// Both the key and the id must match.
			return this.operationKey == otherStruct.operationKey && this.operationId.Equals(otherStruct.operationId);
		}

		/// <summary>
		/// Returns а value indicating whether the current <see cref="OperationToken"/> is equal to another <see cref="OperationToken"/>.
		/// </summary>
		/// <param name="other">An <see cref="OperationToken"/> to compare with this <see cref="OperationToken"/>.</param>
		/// <returns>True if current <see cref="OperationToken"/> equals to other; otherwise, false.</returns>
		public bool Equals(OperationToken other)
		{
			return this.operationKey == other.operationKey && this.operationId.Equals(other.operationId);
		}

		/// <summary>
		/// Serves as a hash function for a particular type, suitable for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>A hash code for the current <see cref="OperationToken"/>.</returns>
		public override int GetHashCode()
		{
			unchecked
			{
				// The hash uses both fields, matching Equals. unchecked lets the multiplication
				// wrap instead of throwing in a checked build.
				return (this.operationId.GetHashCode() * 397) ^ this.operationKey.GetHashCode();
			}
		}
		
		/// <summary>
		/// Operator ==.
		/// </summary>
		/// <param name="left">Left.</param>
		/// <param name="right">Right.</param>
		/// <returns>Operator's result.</returns>
		public static bool operator ==(OperationToken left, OperationToken right)
		{
			// default(OperationToken), with key 0 and an empty id, skips the constructor checks.
			// It equals only another default token.
			return left.Equals(right);
		}

		/// <summary>
		/// Operator !=.
		/// </summary>
		/// <param name="left">Left.</param>
		/// <param name="right">Right.</param>
		/// <returns>Operator's result.</returns>
		public static bool operator !=(OperationToken left, OperationToken right)
		{
			return !left.Equals(right);
		}

		#endregion // Операторы
	}
}
