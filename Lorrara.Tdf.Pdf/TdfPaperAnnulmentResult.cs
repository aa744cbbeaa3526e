/*
 * Base type for annulment outcomes. Success means there is no error message. Results can be
 * compared with a bool or used directly as a bool, and equality and hashing look only at the
 * message.
 */
using System;

namespace Lorrara.Tdf.Pdf;

[Serializable]
public abstract class TdfPaperAnnulmentResult : IEquatable<TdfPaperAnnulmentResult>
{
	private readonly string errorMessage;

	protected TdfPaperAnnulmentResult(string errorMessage)
	{
		this.errorMessage = errorMessage;
	}

	public static bool operator ==(TdfPaperAnnulmentResult left, bool right)
	{
		if (left is null)
		{
			return false;
		}

		return left.IsSuccess == right;
	}

	/// <summary>
	/// A null result makes this return false, just as == does, so for null neither comparison with
	/// a bool holds.
	/// </summary>
	public static bool operator !=(TdfPaperAnnulmentResult left, bool right)
	{
		if (left is null)
		{
			return false;
		}

		return left.IsSuccess != right;
	}

	public static bool operator !=(bool left, TdfPaperAnnulmentResult right)
	{
		if (right is null)
		{
			return false;
		}

		return right.IsSuccess != left;
	}

	public static bool operator ==(bool left, TdfPaperAnnulmentResult right)
	{
		if (right is null)
		{
			return false;
		}

		return right.IsSuccess == left;
	}

	/// <summary>
	/// Lets callers write if (result); a null result counts as failure.
	/// </summary>
	public static implicit operator bool(TdfPaperAnnulmentResult result)
	{
		if (result is null)
		{
			return false;
		}

		return result.IsSuccess;
	}

	/// <summary>
	/// Null and empty messages both mean success, so IsError is always the negation of IsSuccess.
	/// </summary>
	public bool IsSuccess => string.IsNullOrEmpty(errorMessage);

	public bool IsError => !string.IsNullOrEmpty(errorMessage);

	public string ErrorMessage => errorMessage;

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}

		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		return Equals(obj as TdfPaperAnnulmentResult);
	}

	public override int GetHashCode()
	{
		// A null message hashes the same as an empty one.
		return (errorMessage ?? string.Empty).GetHashCode();
	}

	public bool Equals(TdfPaperAnnulmentResult other)
	{
		if (other is null)
		{
			return false;
		}

		if (ReferenceEquals(this, other))
		{
			return true;
		}

		// The derived type and any extra state, such as an exception, are ignored; two results
		// match when their message strings are ordinally equal.
		return string.Equals(errorMessage, other.errorMessage);
	}
}
