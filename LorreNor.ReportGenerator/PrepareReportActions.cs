/*
 * Defines the contracts and data carriers for preparing a report. The pieces are a tree of actions
 * that save and read their parameters and look up an executor for each action, executors with
 * separate prepare and execute steps, and the context those executors share.
 * PrepareReportBaseContext holds the profiling entry, the parameters and the data tables, and
 * collects the produced files in one PreparedBlobs list; PrepareReportContext adds the request's
 * private token. RequestPrivateToken records where a request was registered and derives its public
 * token. NamedParametersAdapter exposes NamedParameters through INamedParameters, using reflection
 * for the lookups that take a runtime Type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using LorreNor.Catalog;
using LorreNor.GenericPlatform;
using LorreNor.GenericPlatform.Automation;
using LorreNor.Instrumentation;
using LorreNor.Shared;

namespace LorreNor.ReportGenerator
{
	/// <summary>
	/// Маркирует класс действия подготовки отчета (<see cref="IPrepareReportAction"/>), которое может быть сохранено вместе с заявкой и прочитано обратно.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class PrepareReportActionAttribute : Attribute
	{
	}

	/// <summary>
	/// Маркер действия, формирующего отчет прикладным элементом (<see cref="PrepareReportUnit"/>).
	/// </summary>
	public interface IPrepareReportUnitAction
	{
	}

	/// <summary>
	/// Внутреннее представление действия подготовки отчета: дерево действий, сохранение и чтение параметров, поиск исполнителя.
	/// </summary>
	public interface IPrepareReportActionInternal : IPrepareReportAction
	{
		IPrepareReportActionInternal Parent { get; }

		IPrepareReportActionInternal this[int index] { get; }

		int Count { get; }

		bool ExpectParameters { get; }

		bool HasParameters { get; }

		long ParametersLongHash { get; }

		int ParametersIntHash { get; }

		int ReportCodeHash { get; }

		/// <summary>
		/// Adding a child and binding to a parent report failure through the out exception and a
		/// false result, not by throwing, like the other Try members here.
		/// </summary>
		bool TryAddAction(IPrepareReportActionInternal action, out Exception exception);

		bool TryBindToParent(IPrepareReportActionInternal parentAction, out Exception exception);

		string GetDataFormat();

		bool CheckSupportDataFormat(string dataFormat);

		/// <summary>
		/// Parameters are saved and read in two parallel forms, binary and text; each
		/// TryReadParameters overload takes the reader of the matching form together with a data
		/// format string.
		/// </summary>
		void SaveParameters(IServiceProvider serviceProvider, BinaryWriter writer);

		void SaveParameters(IServiceProvider serviceProvider, TextWriter writer);

		bool TryReadParameters(IServiceProvider serviceProvider, string dataFormat, BinaryReader reader, out Exception exception);

		bool TryReadParameters(IServiceProvider serviceProvider, string dataFormat, TextReader reader, out Exception exception);

		/// <summary>
		/// Executor lookup gets the service collection, the request context and an action index;
		/// failure comes back as false plus the out exception.
		/// </summary>
		bool TryLookupExecutor(IReadOnlyServiceCollection serviceCollection, PrepareReportContext context, int actionIndex, out IPrepareReportActionExecutor actionExecutor, out Exception exception);
	}

	/// <summary>
	/// Исполнитель действия подготовки отчета, найденный <see cref="IPrepareReportActionInternal.TryLookupExecutor"/>.
	/// </summary>
	public interface IPrepareReportActionExecutor
	{
		int ActionIndex { get; }

		/// <summary>
		/// An executor can take child executors, each under its own index, so a tree of executors
		/// can be assembled.
		/// </summary>
		bool TryAddChildExecutor(int actionExecutorIndex, IPrepareReportActionExecutor actionExecutor, out Exception exception);

		bool TryPrepare(out Exception exception);

		bool TryExecute(out Exception exception);
	}

	/// <summary>
	/// Локальное формирование печатной формы по параметрам отчета.
	/// </summary>
	public interface IPrepareReportUnitTools
	{
		/// <summary>
		/// The caller owns resultInfos and the form's files are added to it; private and public
		/// service collections are passed separately.
		/// </summary>
		bool TryCreatePrintForm(
			IProfilingEntry profilingEntry,
			IReadOnlyServiceCollection privateServiceCollection,
			IReadOnlyServiceCollection publicServiceCollection,
			PrepareReportParameters reportParameters,
			List<ReportBlobInfo> resultInfos,
			out Exception exception
			);
	}

	/// <summary>
	/// Файл, подготовленный при формировании отчета (выгрузка в одном из форматов).
	/// </summary>
	[Serializable]
	public sealed class ReportBlobInfo
	{
		public ReportBlobInfo(string blobType, string fileName, byte[] content)
		{
			// The type and the file name must be non-empty, and content must be non-null; an empty
			// byte array is accepted, so a zero-length file is valid.
			if (String.IsNullOrEmpty(blobType))
				throw new ArgumentException(ErrorMessage.ValueCannotBeEmpty, nameof(blobType));
			if (String.IsNullOrEmpty(fileName))
				throw new ArgumentException(ErrorMessage.ValueCannotBeEmpty, nameof(fileName));
			this.BlobType = blobType;
			this.FileName = fileName;
			this.Content = content ?? throw new ArgumentNullException(nameof(content));
		}

		/// <summary>
		/// Тип содержимого (например, "StiReportDocument" или формат выгрузки).
		/// </summary>
		public string BlobType { get; }

		public string FileName { get; }

		public byte[] Content { get; }
	}

	/// <summary>
	/// Контекст формирования отчета: запись профилирования, параметры, таблицы данных и собранные выгрузки.
	/// </summary>
	public class PrepareReportBaseContext
	{
		/// <summary>
		/// Created once per context and never replaced, so every executor that receives this
		/// context adds its files to the same list.
		/// </summary>
		private readonly List<ReportBlobInfo> preparedBlobs = new List<ReportBlobInfo>();

		public PrepareReportBaseContext(IProfilingEntry profilingEntry, INamedParameters reportParameters, List<DataTable> reportTables)
		{
			// All three arguments are required; the tables list is stored by reference, so later
			// changes to it by the caller are seen through ReportTables.
			this.ProfilingEntry = profilingEntry ?? throw new ArgumentNullException(nameof(profilingEntry));
			this.ReportParameters = reportParameters ?? throw new ArgumentNullException(nameof(reportParameters));
			this.ReportTables = reportTables ?? throw new ArgumentNullException(nameof(reportTables));
		}

		public IProfilingEntry ProfilingEntry { get; }

		public INamedParameters ReportParameters { get; }

		public List<DataTable> ReportTables { get; }

		/// <summary>
		/// Файлы, подготовленные исполнителями.
		/// </summary>
		public List<ReportBlobInfo> PreparedBlobs => this.preparedBlobs;
	}

	/// <summary>
	/// Контекст формирования отчета по заявке.
	/// </summary>
	public class PrepareReportContext : PrepareReportBaseContext
	{
		public PrepareReportContext(RequestPrivateToken requestPrivateToken, IProfilingEntry profilingEntry, INamedParameters reportParameters, List<DataTable> reportTables)
			: base(profilingEntry, reportParameters, reportTables)
		{
			// The token is a struct, so there is no null check and a default token is stored as
			// given.
			this.RequestPrivateToken = requestPrivateToken;
		}

		public RequestPrivateToken RequestPrivateToken { get; }
	}

	/// <summary>
	/// Закрытый токен заявки на формирование отчета: кроме публичной части хранит место регистрации заявки и закрытый ключ.
	/// </summary>
	[Serializable]
	public struct RequestPrivateToken
	{
		/// <summary>
		/// Prefix of the ToString form; it marks the string as a private token.
		/// </summary>
		internal const string PrivateTokenType = "RRT-PR-0";

		private readonly string factoryName;
		private readonly string hostName;
		private readonly string storageName;
		private readonly string userName;
		private readonly long privateKey;
		private readonly Guid publicId;

		/// <summary>
		/// Private so that tokens are built through CreatePrivateToken, which checks the factory
		/// name (default(RequestPrivateToken) still bypasses it).
		/// </summary>
		private RequestPrivateToken(string factoryName, string hostName, string storageName, string userName, long privateKey, Guid publicId)
		{
			this.factoryName = factoryName;
			this.hostName = hostName;
			this.storageName = storageName;
			this.userName = userName;
			this.privateKey = privateKey;
			this.publicId = publicId;
		}

		internal static RequestPrivateToken CreatePrivateToken(string factoryName, string hostName, string storageName, string userName, long privateKey, Guid publicId)
		{
			// Only the factory name is checked; host, storage and user names may be null or empty.
			if (String.IsNullOrEmpty(factoryName))
				throw new ArgumentException(ErrorMessage.ValueCannotBeEmpty, nameof(factoryName));
			return new RequestPrivateToken(factoryName, hostName, storageName, userName, privateKey, publicId);
		}

		/// <summary>
		/// Публичный токен той же заявки.
		/// </summary>
		public RequestPublicToken MakePublicToken()
		{
			// Only the factory name, private key and public id carry over; host, storage and user
			// names are not part of the public token.
			return RequestPublicToken.CreatePublicToken(this.factoryName, this.privateKey, this.publicId);
		}

		public string FactoryName => this.factoryName;

		public string HostName => this.hostName;

		public string StorageName => this.storageName;

		public string UserName => this.userName;

		internal long PrivateKey => this.privateKey;

		public Guid PublicId => this.publicId;

		public override string ToString()
		{
			// The private key and the location fields are left out; for factory "F" the result is
			// "RRT-PR-0|F|" followed by the public id in Guid's default text form.
			return PrivateTokenType + "|" + this.factoryName + "|" + this.publicId;
		}
	}

	/// <summary>
	/// Ошибка выполнения действия подготовки отчета.
	/// </summary>
	[Serializable]
	public class PrepareReportActionExecutingException : Exception
	{
		public PrepareReportActionExecutingException(string message) : base(message) {}

		public PrepareReportActionExecutingException(string message, Exception innerException) : base(message, innerException) {}

		protected PrepareReportActionExecutingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// <summary>
	/// Формат сохраненных данных не поддерживается; сообщение собирается из переданных частей.
	/// </summary>
	[Serializable]
	public class NotSupportedFormatException : NotSupportedException
	{
		/// <summary>
		/// Parts are joined with no separator: ("Format ", "xml", " is not supported") gives
		/// "Format xml is not supported".
		/// </summary>
		public NotSupportedFormatException(params string[] messageParts) : base(String.Concat(messageParts)) {}

		protected NotSupportedFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// <summary>
	/// Представляет <see cref="NamedParameters"/> как <see cref="INamedParameters"/>.
	/// </summary>
	internal sealed class NamedParametersAdapter : INamedParameters
	{
		private readonly NamedParameters parameters;

		public NamedParametersAdapter(NamedParameters parameters)
		{
			this.parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
		}

		/// <summary>
		/// The generic members forward straight to NamedParameters; only the Type-based ones below
		/// need reflection.
		/// </summary>
		public bool TryGetParameter<TType>(string name, out TType value) => this.parameters.TryGetValue(name, out value);

		public TType GetParameter<TType>(string name) => this.parameters.GetValue<TType>(name);

		public bool TryGetParameter(Type parameterType, string name, out object value)
		{
			if (parameterType == null)
				throw new ArgumentNullException(nameof(parameterType));
			// Читаем под запрошенным типом: значение подходит, если записанный тип приводится к нему.
			var arguments = new object[] { name, null };
			// TryGetValue<T> is closed over parameterType at run time, because the type is only
			// known as a value here; Invoke passes the argument array by reference.
			bool found = (bool)typeof(NamedParameters).GetMethod(nameof(NamedParameters.TryGetValue)).MakeGenericMethod(parameterType).Invoke(this.parameters, arguments);
			// Invoke writes the out argument back into the array, so the value is read from slot 1
			// after the call.
			value = arguments[1];
			return found;
		}

		public object GetParameter(Type parameterType, string name)
		{
			// Unlike TryGetParameter, a missing or type-mismatched parameter throws
			// KeyNotFoundException naming both the parameter and the type.
			if (!this.TryGetParameter(parameterType, name, out object value))
				throw new KeyNotFoundException("Параметр [" + name + "] типа [" + parameterType + "] не задан.");
			return value;
		}

		public void SetParameter<TType>(string name, TType value) => this.parameters.SetValue(name, value);

		/// <summary>
		/// The explicit type lets a value be stored under a type other than its runtime one, or as
		/// null with a known type.
		/// </summary>
		public void SetParameter(string name, object value, Type type) => this.parameters.SetValue(name, value, type);
	}
}
