/*
 * Provides reference-counted handles over cached binary data. A CachedBlob.Scape owns the data and
 * counts live CachedBlob handles: CreateReference adds one, and disposing a handle removes one.
 * When the count reaches zero the Scape disposes itself and sets the count to -1.
 * CachedTemporaryFileInfo and CachedBlobBuilder wrap their own Scape types and dispose them
 * directly. Most wrapper members throw ObjectDisposedException, with a message from
 * CachedBlobHelpers, when their Scape is gone or disposed, and otherwise forward the call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace GalveBex.BlobInfrastructure
{
	[DebuggerDisplay("CachedBlob ({domainName}-{BlobId}-{ReferenceId}] Name={BlobInfo.BlobName} Extension={BlobInfo.Extension}")]
	public sealed class CachedBlob : IDisposable
	{
		/// <summary>
		/// Taken from the Scape at construction, so it stays readable after disposal and can feed
		/// the diagnostic message.
		/// </summary>
		public readonly CachedBlobInfo BlobInfo;

		private readonly string domainName;

		/// <summary>
		/// Dispose sets this to null. ThreadSafeGet is an extension method, so calling it on the
		/// null field returns null instead of throwing, and later calls see the handle as disposed.
		/// </summary>
		private Scape instance;

		private CachedBlob(string domainName, Scape instance, int referenceIndex)
		{
			this.domainName = domainName;
			this.instance = instance ?? throw new ArgumentNullException(nameof(instance));
			// Comes from the Scape's own counter, which only increases, so the first handle gets 1
			// and the next 2.
			this.ReferenceId = referenceIndex;
			this.BlobInfo = instance.BlobInfo;
		}

		public long BlobId
		{
			get
			{
				var tmp = instance.ThreadSafeGet();
				return tmp?.BlobId ?? -1;
			}
		}

		public int ReferenceId { get; }

		public bool IsDisposed
		{
			get
			{
				var tmp = instance.ThreadSafeGet();
				// True when this handle was disposed, or when the shared Scape was disposed
				// through another call.
				return tmp is null || tmp.IsDisposed;
			}
		}

		internal Scape Instance
		{
			get
			{
				var tmp = instance.ThreadSafeGet();
				if (tmp is null || tmp.IsDisposed)
					throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
				return instance;
			}
		}

		public Stream OpenRead()
		{
			var tmp = instance.ThreadSafeGet();
			if (tmp is null || tmp.IsDisposed)
				throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
			return tmp.OpenRead();
		}

		public long GetLength()
		{
			var tmp = instance.ThreadSafeGet();
			if (tmp is null || tmp.IsDisposed)
				throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
			return tmp.GetLength();
		}

		/// <summary>
		/// Попытаться сохранить данные блоба в указанный файл.
		/// </summary>
		/// <param name="destinationFilePath">Полный путь к файлу назначения.</param>
		/// <param name="overwrite">Признак требования перезаписи существующего файла с заданным именем.</param>
		/// <param name="exception">Возвращаемый отказ.</param>
		public bool TrySaveToFile(string destinationFilePath, bool overwrite, out Exception exception)
		{
			var tmp = instance.ThreadSafeGet();
			if (tmp is null || tmp.IsDisposed)
				throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
			return tmp.TrySaveToFile(destinationFilePath, overwrite, out exception);
		}

		public CachedBlob Clone()
		{
			var tmp = instance.ThreadSafeGet();
			if (tmp is null || tmp.IsDisposed)
				throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
			// Creates a new handle on the same Scape and raises its count, so the data lives until
			// both handles are disposed.
			return tmp.CreateReference(domainName);
		}

		public void Dispose()
		{
			// The exchange leaves null behind, so a repeated Dispose gets null and skips
			// DisposeReference. The count therefore drops once per handle.
			var tmp = Interlocked.Exchange(ref instance, null);
			tmp?.DisposeReference(this);
		}

		internal abstract class Scape : IDisposable
		{
			/// <summary>
			/// Shared by all Scape instances, so each gets a distinct BlobId, starting at 1.
			/// </summary>
			private static long indexCounter;

			public readonly CachedBlobInfo BlobInfo;

			public readonly long BlobId;

			private int referenceIndexCounter;

			/// <summary>
			/// Counts live handles, and -1 marks the Scape disposed. Example: two CreateReference
			/// calls give 2. Disposing both handles gives 1, then 0, and the 0 triggers Dispose,
			/// which sets -1.
			/// </summary>
			private int referenceCount;

			private long dataHash;

			public abstract Stream OpenRead();

			public abstract long GetLength();

			public abstract bool TrySaveToFile(string destinationFilePath, bool overwrite, out Exception exception);

			protected abstract void Dispose(bool disposing);

			internal Scape(CachedBlobInfo blobInfo)
			{
				this.BlobInfo = blobInfo;
				this.BlobId = Interlocked.Increment(ref indexCounter);
			}

			internal bool IsDisposed
			{
				// CompareExchange with equal values reads the count atomically without changing
				// it.
				get => Interlocked.CompareExchange(ref referenceCount, 0, 0) < 0;
			}

			/// <summary>
			/// Reads the data in chunks of up to 8192 bytes. Each chunk and the previous result go
			/// to MarvinHash.ComputeHash64, starting from the constant seed, and the final ulong is
			/// reinterpreted as long.
			/// </summary>
			public long CalculateDataHash()
			{
				const int BufferLimit = 8192;
				const ulong fnv1aOffset = 1609587929392839161;
				byte[] buffer = new byte[BufferLimit];
				ulong tmp = fnv1aOffset;
				using (var stream = this.OpenRead())
				{
					// The loop ends when Read returns 0. Only the bytes actually read are hashed,
					// so leftover buffer contents from an earlier read are not included.
					for (int readed = 0; (readed = stream.Read(buffer, 0, buffer.Length)) > 0;)
						tmp = MarvinHash.ComputeHash64(buffer, 0, readed, tmp);
				}

				return unchecked((long)tmp);
			}

			public long GetDataHash()
			{
				// Computes the hash on the first call and caches it; zero marks the cache as
				// empty.
				if (this.dataHash == 0)
					return this.dataHash = this.CalculateDataHash();
				else
					return this.dataHash;
			}

			public CachedBlob CreateReference(string domainName)
			{
				// A new Scape starts at 0, so its first handle brings the count to 1.
				Interlocked.Increment(ref referenceCount);
				return new CachedBlob(
					domainName,
					this,
					Interlocked.Increment(ref referenceIndexCounter));
			}

			public void DisposeReference(CachedBlob instance)
			{
				// Only the decrement that reaches exactly 0 disposes the Scape.
				var n = Interlocked.Decrement(ref referenceCount);
				if (n == 0)
					this.Dispose();
			}

			~Scape() => this.Dispose(false);

			public void Dispose()
			{
				// Writing -1 first marks the Scape disposed for IsDisposed. Only the first call
				// runs Dispose(true); later calls read -1 and return.
				if (Interlocked.Exchange(ref referenceCount, -1) == -1)
					return;

				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}

	/// <summary>
	/// Owns its Scape directly: Dispose disposes it with no reference counting, and MakeCachedBlob
	/// forwards to it.
	/// </summary>
	public sealed class CachedTemporaryFileInfo : IDisposable
	{
		public readonly CachedBlobInfo BlobInfo;

		private Scape instance;

		internal CachedTemporaryFileInfo(Scape instance)
		{
			this.instance = instance ?? throw new ArgumentNullException(nameof(instance));
			this.BlobInfo = instance.BlobInfo;
		}

		public FileInfo TempFileInfo
		{
			get
			{
				var tmp = instance.ThreadSafeGet();
				if (tmp is null || tmp.IsDisposed)
					throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
				return tmp.TempFileInfo;
			}
		}

		public bool IsDisposed
		{
			get
			{
				var tmp = instance.ThreadSafeGet();
				return tmp is null || tmp.IsDisposed;
			}
		}

		internal Scape Instance
		{
			get
			{
				var tmp = instance.ThreadSafeGet();
				if (tmp is null || tmp.IsDisposed)
					throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
				return tmp;
			}
		}

		public CachedBlob MakeCachedBlob()
		{
			var tmp = instance.ThreadSafeGet();
			if (tmp is null || tmp.IsDisposed)
				throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
			return tmp.MakeCachedBlob();
		}

		public void Dispose()
		{
			var tmp = Interlocked.Exchange(ref instance, null);
			// Disposes the Scape at once. The null exchange keeps this wrapper from disposing it
			// twice, since that Scape's Dispose has no guard of its own.
			tmp?.Dispose();
		}

		public abstract class Scape : IDisposable
		{
			public readonly CachedBlobInfo BlobInfo;

			public abstract bool IsDisposed { get; }

			public abstract FileInfo TempFileInfo { get; }

			public abstract CachedBlob MakeCachedBlob();

			protected abstract void Dispose(bool disposing);

			internal Scape(CachedBlobInfo blobInfo)
			{
				BlobInfo = blobInfo;
			}

			~Scape() => this.Dispose(false);

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}

namespace GalveBex.BlobInfrastructure
{
	/// <summary>
	/// Wraps a writable Scape. Data is written through OpenWrite, and MakeReadOnlyCachedBlob yields
	/// a CachedBlob; disposing the builder disposes the Scape directly.
	/// </summary>
	public sealed class CachedBlobBuilder : IDisposable
	{
		public readonly CachedBlobInfo BlobInfo;

		private Scape instance;

		internal CachedBlobBuilder(Scape instance)
		{
			this.instance = instance ?? throw new ArgumentNullException(nameof(instance));
			this.BlobInfo = instance.BlobInfo;
		}

		public bool IsDisposed
		{
			get
			{
				var tmp = instance.ThreadSafeGet();
				return tmp is null || tmp.IsDisposed;
			}
		}

		internal Scape Instance
		{
			// Returns the field without a disposal check, so it is null after Dispose.
			get => instance;
		}

		public Stream OpenWrite(CachedBlobBuildMode mode = CachedBlobBuildMode.Default, long anticipatedLength = -1L, bool synchronized = true)
		{
			var tmp = instance.ThreadSafeGet();
			if (tmp is null || tmp.IsDisposed)
				throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
			return tmp.OpenWrite(mode, anticipatedLength, synchronized);
		}

		public CachedBlob MakeReadOnlyCachedBlob()
		{
			var tmp = instance.ThreadSafeGet();
			if (tmp is null || tmp.IsDisposed)
				throw new ObjectDisposedException(nameof(CachedBlob), CachedBlobHelpers.MakeDisposedDiagnosticMessage(this.GetType().Name, this.BlobInfo));
			return tmp.MakeReadOnlyCachedBlob();
		}

		public void Dispose()
		{
			var tmp = Interlocked.Exchange(ref instance, null);
			tmp?.Dispose();
		}

		public abstract class Scape : IDisposable
		{
			public readonly CachedBlobInfo BlobInfo;

			public abstract bool IsDisposed { get; }

			public abstract Stream OpenWrite(CachedBlobBuildMode mode = CachedBlobBuildMode.Default, long anticipatedLength = -1L, bool synchronized = true);

			public abstract CachedBlob MakeReadOnlyCachedBlob();

			protected abstract void Dispose(bool disposing);

			internal Scape(CachedBlobInfo blobInfo)
			{
				BlobInfo = blobInfo;
			}

			~Scape() => this.Dispose(false);

			public void Dispose()
			{
				this.Dispose(true);
				GC.SuppressFinalize(this);
			}
		}
	}
}

namespace GalveBex.BlobInfrastructure
{
	public sealed class CachedBlobInfo
	{
		/// <summary>
		/// Read once from Path.GetInvalidFileNameChars, so the check follows the platform's
		/// file-name rules.
		/// </summary>
		private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();

		public readonly string BlobName;

		public readonly string Extension;

		public readonly DateTime CreateDateUtc;

		public readonly DateTime ModifyDateUtc;

		public CachedBlobInfo(string blobName, string extension, DateTime createDateUtc, DateTime modifyDateUtc)
		{
			// A null name or extension is accepted. Otherwise the first forbidden character
			// throws. Example: blobName "a/b" finds '/' at index 1, and the ArgumentException
			// reports that position.
			if (blobName is not null)
			{
				int idx = blobName.IndexOfAny(CachedBlobInfo.InvalidFileNameChars);
				if (idx > -1)
					throw new ArgumentException("Некорректное значение имени сегмента данных: [" + blobName + "]: обнаружен символ '" + blobName[idx] + "' в позиции [" + idx + "]. В имени сегмента данных запрещены символы, запрещенные в именах файлов.");
			}

			this.BlobName = blobName;

			if (extension is not null)
			{
				int idx = extension.IndexOfAny(CachedBlobInfo.InvalidFileNameChars);
				if (idx > -1)
					throw new ArgumentException("Некорректное значение расширения сегмента данных: [" + extension + "]: обнаружен символ '" + extension[idx] + "' в позиции [" + idx + "]. В расширении сегмента данных запрещены символы, запрещенные в именах файлов.");
			}

			this.Extension = extension;

			this.CreateDateUtc = createDateUtc;
			this.ModifyDateUtc = modifyDateUtc;
		}
	}
}

namespace GalveBex.BlobInfrastructure
{
	internal static class CachedBlobHelpers
	{
		/// <summary>
		/// Выполнить потокобезопасное чтение объекта по ссылке, если он не равен null.
		/// В противном случае возвращается нулевая ссылка.
		/// </summary>
		/// <typeparam name="TValue">Ссылочный тип объекта.</typeparam>
		/// <param name="tmp">Читаемая ссылка.</param>
		/// <returns>Прочтенное значение, когда оно не равно <see langword="null" />, или <see langword="null" /></returns>
		public static TValue ThreadSafeGet<TValue>(this TValue tmp)
			where TValue : class
		{
			// A null receiver yields null rather than an exception, so callers can test a disposed
			// field without a separate null check.
			return Interlocked.CompareExchange(ref tmp, null, null);
		}

		public static string MakeDisposedDiagnosticMessage(string objectName, CachedBlobInfo info)
		{
			// Null info gets a short fixed message. Otherwise the name, extension and both dates
			// are appended; a null name or extension appends nothing.
			if (info is null)
				return "Объект хранения бинарных данных " + objectName + " с CachedBlobInfo = (null) уже разрушен.";

			StringBuilder sb = new StringBuilder();
			sb.Append("Объект хранения бинарных данных ");
			sb.Append(objectName);
			sb.Append(" с CachedBlobInfo = {");
			sb.Append("Name=\"");
			sb.Append(info.BlobName);
			sb.Append("\";  Ext=\"");
			sb.Append(info.Extension);
			sb.Append("\"; CreateDateUtc=");
			sb.Append(info.CreateDateUtc);
			sb.Append(" ModifyDateUtc=");
			sb.Append(info.ModifyDateUtc);
			sb.Append("} уже разрушен.");
			return sb.ToString();
		}
	}
}
