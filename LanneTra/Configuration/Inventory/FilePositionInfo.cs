/*
 * A line and position pair with value equality on both fields, used to locate an alert in a file.
 */
using System;

namespace LanneTra.Configuration.Inventory
{
	internal class FilePositionInfo : IEquatable<FilePositionInfo>
	{
		public int Line { get; }
		public long Position { get; }

		public FilePositionInfo(int line, long position)
		{
			this.Line = line;
			this.Position = position;
		}

		public bool Equals(FilePositionInfo? other)
		{
			if (other is null) return false;
			if (ReferenceEquals(this, other)) return true;
			return this.Line == other.Line && this.Position == other.Position;
		}

		public override bool Equals(object? obj)
		{
			if (obj is null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != this.GetType()) return false;
			return Equals((FilePositionInfo) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				return (this.Line * 397) ^ this.Position.GetHashCode();
			}
		}

		public static bool operator ==(FilePositionInfo left, FilePositionInfo right)
		{
			// Static object.Equals treats two nulls as equal and one null as unequal before it
			// calls the instance Equals.
			return Equals(left, right);
		}

		public static bool operator !=(FilePositionInfo left, FilePositionInfo right)
		{
			return !Equals(left, right);
		}
	}
}
