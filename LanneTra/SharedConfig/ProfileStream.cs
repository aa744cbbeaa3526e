/*
 * Read-only stream over a profile file. It opens the file for reading while letting other openers
 * read but not write it, and passes reads, seeks, length and position to the inner FileStream. Any
 * write or resize throws InvalidOperationException.
 */
using System;
using System.IO;

namespace LanneTra.SharedConfig
{
	/// <summary>
	///	 Поток только для чтения файла профиля.
	/// </summary>
	internal sealed class ProfileStream : Stream
	{
		//---------------------------------------------------------------------
		private readonly FileStream stream;


		public ProfileStream(string filePath)
		{
			this.stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
		}


		public override void Flush()
		{
			this.stream.Flush();
		}
		/// <summary>
		///		Закрывает поток и освобождает ресурсы.
		/// </summary>
		public override void Close()
		{
			// The inner file is closed first so its handle is released before the base stream
			// finishes its own close.
			this.stream.Close();
			base.Close();
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			return this.stream.Read(buffer, offset, count);
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			return this.stream.Seek(offset, origin);
		}

		public override void SetLength(long value)
		{
			throw new InvalidOperationException("Модификация запрещена");
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new InvalidOperationException("Модификация запрещена");
		}

		public override bool CanRead { get { return this.stream.CanRead; } }
		public override bool CanSeek { get { return this.stream.CanSeek; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { return this.stream.Length; } }
		/// <summary>
		/// Setting Position is allowed because it only moves the read point.
		/// </summary>
		public override long Position { get { return this.stream.Position; } set { this.stream.Position = value; } }
	}
}
