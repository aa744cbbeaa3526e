using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
namespace LorreNor.Catalog
{
	///<summary>
	///Метаданные индексируемого контейнера обработчиков: имя контейнера, тип его элементов и дополнительные параметры.
	///Поддерживает сохранение в BinaryWriter и загрузку из BinaryReader.
	///</summary>
	///<seealso cref="LorreNor.Catalog.HandlerAttribute"/>
	///<seealso cref="LorreNor.Catalog.HandlerContainerIndexationContext"/>
	public sealed class HandlerContainerMetadata
	{
		///<summary>
		///Имя индексируемого контейнера
		///</summary>
		public readonly string ContainerName;
		///<summary>
		///Фиксированный тип данных, обрабатываемых обработчиками контейнера
		///</summary>
		public readonly string ContainerItemType;
        
		/// <summary>
		/// Insertion order is not part of this type's contract, so Save may write pairs in any
		/// order and Load must not rely on order.
		/// </summary>
		private readonly Dictionary<string, string> advancedParams;
		#region ctor
		///<summary>
		///Конструктор экземпляра класса HandlerContainerMetadata
		///</summary>
		///<param name="containerName">Имя контейнера</param>
		///<param name="containerItemType">Тип элементов в контейнере</param> 
		public HandlerContainerMetadata(string containerName, string containerItemType)
		{
			ContainerName = containerName;
			ContainerItemType = containerItemType;
			advancedParams = new Dictionary<string, string>();
		}
        
		///<summary>
		///Конструктор экземпляра класса HandlerContainerMetadata
		///</summary>
		///<param name="containerName">Имя контейнера</param>
		///<param name="containerItemType">Тип данных элементов в контейнере</param> 
		///<param name="parameters">Массив пар ключ-значение</param>
		public HandlerContainerMetadata(string containerName, string containerItemType, params KeyValuePair<string, string>[] parameters)
		{
			ContainerName = containerName;
			ContainerItemType = containerItemType;
			// A null parameters array throws NullReferenceException, and a duplicate key throws
			// ArgumentException from Add.
			advancedParams = new Dictionary<string, string>(parameters.Length);
			foreach (KeyValuePair<string, string> parameter in parameters)
			{
				advancedParams.Add(parameter.Key, parameter.Value);
			}
		}
		#endregion
        
		

		#region readers & loaders
		/// <summary>
		/// A shared empty array lets Load avoid allocating when there are no parameters; it is only
		/// read, never written.
		/// </summary>
		private static readonly KeyValuePair<string, string>[] ZeroStrStrArray = new KeyValuePair<string, string>[0];
		/// <summary>
		/// Reads fields in the same order Save writes them: name, item type, count, then key/value
		/// pairs.
		/// </summary>
		public static HandlerContainerMetadata Load(BinaryReader reader)
		{
			string repositoryName = ReadString(reader);
			string typeName = ReadString(reader);
			int count = reader.ReadInt32();
			// A zero or negative count gives the empty array and the loop does not run, so a
			// negative count is read as no parameters.
			KeyValuePair<string, string>[] parameters = count > 0 ? new KeyValuePair<string, string>[count] : ZeroStrStrArray;
			for (int i = 0; i < count; i++)
			{
				parameters[i] = new KeyValuePair<string, string>(ReadString(reader), ReadString(reader));
			}
			return new HandlerContainerMetadata(repositoryName, typeName, parameters);
		}
		/// <summary>
		/// Each string is preceded by an Int32 flag (0 for null, 1 for a value) so that null
		/// survives a round trip; the value itself uses BinaryWriter's length-prefixed format.
		/// </summary>
		private static void WriteString(BinaryWriter writer, string value)
		{
			if (value == null)
			{
				writer.Write(0);
			}
			else
			{
				writer.Write(1);
				writer.Write(value);
			}
		}
		private static string ReadString(BinaryReader reader)
		{
			// Any non-zero flag is read as a present string, so only 0 means null.
			return reader.ReadInt32() == 0 ? null : reader.ReadString();
		}
		#endregion
		#region properties
		/// <summary>
		/// Exposes the live dictionary, so callers can change the metadata after it has been
		/// constructed.
		/// </summary>
		public Dictionary<string, string> AdvancedParams
		{
			get { return advancedParams; }
		}
		#endregion
		#region Save
		public void Save(BinaryWriter writer)
		{
			WriteString(writer, ContainerName);
			WriteString(writer, ContainerItemType);
			writer.Write(advancedParams.Count);
			foreach (KeyValuePair<string, string> parameter in advancedParams)
			{
				WriteString(writer, parameter.Key);
				WriteString(writer, parameter.Value);
			}
		}
		#endregion
	}
	///<summary>
	///Базовый атрибут для индексации методов-обработчиков. Производные атрибуты определяют,
	///как индексируется отмеченный ими метод.
	///</summary>
	///<seealso cref="LorreNor.Catalog.HandlerContainerMetadata"/>
	///<seealso cref="LorreNor.Catalog.HandlerIndexationContext"/>
	///<seealso cref="LorreNor.Catalog.HandlerContainerIndexationContext"/>
	[AttributeUsage(AttributeTargets.Method)]
	public abstract class HandlerAttribute : Attribute
	{
		#region abstract methods
		/// <summary>
		/// Each derived attribute must define how its marked method is indexed using the given
		/// context.
		/// </summary>
		internal abstract void MakeHandlerIndex(HandlerIndexationContext context);

		#endregion
		#region internal virtual methods
		/// <summary>
		/// The hooks are empty by default; the end hooks return null, meaning no data is produced.
		/// </summary>
		internal virtual void OnBeginIndex()
		{ }
		internal virtual void OnBeginContainerIndex(HandlerContainerIndexationContext context)
		{ }
		internal virtual byte[] OnEndContainerIndex(HandlerContainerIndexationContext context)
		{ return null; }
		internal virtual byte[] OnEndIndex()
		{ return null; }
		#endregion
	}
	#region HandlerContainerIndexationContext
	///<summary>
	///Базовый класс-контекст для индексации контейнеров методов.
	///</summary>
	///<seealso cref="LorreNor.Catalog.HandlerIndexationContext"/>
	///<seealso cref="LorreNor.Catalog.HandlerContainerMetadata"/>
	public abstract class HandlerContainerIndexationContext
	{
		public string IndexedCatalogName;
		public Type ContainerType;
		public int ContainerTypeId;
		/// <summary>
		/// The internal constructor means only this assembly can derive contexts.
		/// </summary>
		internal HandlerContainerIndexationContext() { }
		/// <summary>
		/// Starts as true; derived contexts clear it when they report errors, and IsValid exposes
		/// it read-only.
		/// </summary>
		protected bool InternalIsValid = true;
		public bool IsValid
		{
			get { return InternalIsValid; }
		}
		public abstract HandlerContainerMetadata[] GetContainerMetadata();
		public abstract void Error(string message);
		public abstract void Warning(string message);
		public abstract void Info(string message);
		public abstract void ContainerError(string message);
		public abstract void ContainerWarning(string message);
		public abstract void ContainerInfo(string message);
	}
	#endregion
	#region HandlerIndexationContext
	///<summary>
	///Базовый класс-контекст для индексации методов-обработчиков.
	///Содержит информацию об индексируемом методе.
	///</summary>
	///<seealso cref="LorreNor.Catalog.HandlerContainerIndexationContext"/>
	///<seealso cref="LorreNor.Catalog.HandlerContainerMetadata"/>
	public abstract class HandlerIndexationContext : HandlerContainerIndexationContext
	{
		public MethodInfo HandlerMethodInfo;
		public abstract void HandlerError(string message);
		public abstract void HandlerWarning(string message);
		public abstract void HandlerInfo(string message);

		internal HandlerIndexationContext() { }
	}
	#endregion
}
