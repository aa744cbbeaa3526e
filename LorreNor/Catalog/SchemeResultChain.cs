using System;
using System.Diagnostics;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Описывает объект, хранящий результат поиска в схеме и часть адреса,
	/// по которой найден результат.
	/// </summary>
	[DebuggerStepThrough]
	[DebuggerDisplay("Result = {Result.Item.Name}({Result.Item.Type})")]
	[Obsolete("Структуры данных, используемые в устаревших методах работы с сервисами логического каталога устарели.", true)]
	public sealed class SchemeResultChain
	{
		/// <summary>
		/// Создает объект, ссылающийся на определенную цепочку результатов
		/// </summary>
		/// <param name="result">Результат поиска в определенной части схемы.</param>
		/// <param name="resultAddress">Адрес, по которому был найден результат.</param>
		/// <param name="resultChain">Ссылка на цепочку, предшествующую результату.</param>
		public SchemeResultChain(SchemeSearchResult result, string resultAddress, SchemeResultChain resultChain)
		{
			// Every link in the chain must carry a result. A null PreviousChunk only marks the
			// first link.
			if (result == null)
				throw new ArgumentNullException(nameof(result));
			// An empty address is rejected here with ArgumentNullException, not ArgumentException.
			if (string.IsNullOrEmpty(resultAddress))
				throw new ArgumentNullException(nameof(resultAddress));

			PreviousChunk = resultChain;
			Result = result;
			// The Uri constructor accepts only an absolute address. A relative string such as
			// "a/b" throws UriFormatException here, after the other properties have already been
			// set.
			ResultAddress = new Uri(resultAddress);
		}

		/// <summary>
		/// Возвращает ссылку на блок, предшествующий определенному.
		/// </summary>
		public SchemeResultChain PreviousChunk { get; private set; }

		/// <summary>
		/// Возвращает результат поиска до первого узла, не содержащегося в определенном адресном пространстве. Обычно - до первого компонента схемы.
		/// </summary>
		public SchemeSearchResult Result { get; private set; }

		/// <summary>
		/// Возвращает полный адрес результата, включая адрес, по которому был получен PreviousChunk.
		/// </summary>
		public Uri ResultAddress { get; private set; }
	}
}
