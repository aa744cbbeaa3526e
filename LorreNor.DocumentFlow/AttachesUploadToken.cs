/*
 * Converts an upload token to and from a length-prefixed binary frame. ToBytes writes a 4-byte
 * body length, then the document key (8 bytes), the record-number Guid (16 bytes), the Data bytes,
 * a one-byte metadata-saved flag and the saved data length (8 bytes). FromStream reads the same
 * layout back, using ReadExactly so that partial reads are filled in. ObjectToken is neither
 * written nor read.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Permissions;
using LorreNor.BlobStorage.Contract;
using LorreNor.CorLib;
using LorreNor.Instrumentation;
using LorreNor.Shared;
using LorreNor.Utils;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Токен для загрузки вложений в рамках одной транзакции
	/// </summary>
	[Serializable]
	[RealtimeMonitoringSnapshot(FieldFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)]
	public sealed class AttachesUploadToken
	{
		/// <summary>
		/// Ключ загрузки вложений
		/// </summary>
		public string ObjectToken;
		/// <summary>
		/// Было получено подтверждение загрузки вложений или нет
		/// </summary>
		public bool IsMetadataSaved;
		/// <summary>
		/// Размер загрузки вложений
		/// </summary>
		public long SavedDataLength;
		/// <summary>
		/// Данные токена
		/// </summary>
		public byte[] Data;
		/// <summary>
		/// Номер записи документа
		/// </summary>
		public DocumentRecordNumber DocumentRecordNumber;

		internal static AttachesUploadToken FromStream(System.IO.Stream stream)
		{
			var fullTokenLengthBytes = new byte[4];
			// The prefix holds the body length only, not its own 4 bytes.
			ReadExactly(stream, fullTokenLengthBytes, 4);
			var fullTokenLength = BitConverter.ToInt32(fullTokenLengthBytes, 0);
			var content = new byte[fullTokenLength];
			ReadExactly(stream, content, fullTokenLength);
			var startIndex = 0;
			var docKey = BitConverter.ToInt64(content, startIndex);
			startIndex += sizeof (Int64);
			var recordNumberBytes = new byte[16];
			Array.Copy(content, startIndex, recordNumberBytes, 0, 16);
			startIndex += 16;
			var recordNumber = new Guid(recordNumberBytes);
			// The Data length is what remains after the fixed fields (8+16+1+8 = 33 bytes). For
			// example, a body of 40 bytes gives 7 Data bytes.
			var dataLength = fullTokenLength - sizeof (Int64) - 16 - 1 - sizeof (Int64);
			var data = new byte[dataLength];
			Array.Copy(content, startIndex, data, 0, data.Length);
			startIndex += data.Length;
			// Only the byte value 0x1 reads as true. Any other value means false.
			var isMetadataSaved = content[startIndex++] == 0x1;
			var savedDataLength = BitConverter.ToInt64(content, startIndex);

			// ObjectToken stays null because the frame does not carry it.
			return new AttachesUploadToken
			       	{
			       		DocumentRecordNumber = new DocumentRecordNumber(recordNumber, docKey),
			       		Data = data,
			       		IsMetadataSaved = isMetadataSaved,
			       		SavedDataLength = savedDataLength,
			       	};
		}

		private static void ReadExactly(System.IO.Stream stream, byte[] buffer, int count)
		{
			var offset = 0;
			// Stream.Read may return fewer bytes than asked for, so the loop repeats until count
			// bytes are filled. A result of zero means the stream ended early.
			while (offset < count)
			{
				var read = stream.Read(buffer, offset, count - offset);
				if (read <= 0)
					throw new System.IO.EndOfStreamException();
				offset += read;
			}
		}

		internal byte[] ToBytes()
		{
			// With 7 Data bytes this is 4+8+16+7+1+8 = 44 bytes in total, and the prefix stores
			// 40.
			var fullLength = 4 + sizeof (Int64) + sizeof (byte)*16 + Data.Length + sizeof (byte)
			                 + sizeof (Int64);
			var result = new byte[fullLength];

			var recordNumberBytes = DocumentRecordNumber.RecordNumber.ToByteArray();
			var docBytes = BitConverter.GetBytes(DocumentRecordNumber.DocumentKey);
			// Subtracting the 4 prefix bytes gives exactly the body length that FromStream reads
			// after the prefix.
			var lengthBytes = BitConverter.GetBytes(result.Length - 4);
			Array.Copy(lengthBytes, 0, result, 0, lengthBytes.Length);
			var startIndex = 4;
			Array.Copy(docBytes, 0, result, startIndex, docBytes.Length);
			startIndex += docBytes.Length;
			Array.Copy(recordNumberBytes, 0, result, startIndex, recordNumberBytes.Length);
			startIndex += recordNumberBytes.Length;
			Array.Copy(Data, 0, result, startIndex, Data.Length);
			startIndex += Data.Length;
			result[startIndex++] = (byte) (IsMetadataSaved ? 0x1 : 0x0);
			var dataLengthBytes = BitConverter.GetBytes(SavedDataLength);
			Array.Copy(dataLengthBytes, 0, result, startIndex, dataLengthBytes.Length);

			return result;
		}
	}
}
