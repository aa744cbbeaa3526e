using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает идентификатор интерактивного события и ключ данных.
	/// </summary>
	[Serializable]
	public struct InteractionEventItem
	{
		/// <summary>
		/// Индекс.
		/// </summary>
		private readonly long index;

		/// <summary>
		/// Ключ данных.
		/// </summary>
		private readonly string dataKey;

		/// <summary>
		/// Creates an new instance of <see cref="InteractionEventItem"/>.
		/// </summary>
		/// <param name="index">Индекс.</param>
		/// <param name="dataKey">Ключ данных.</param>
		internal InteractionEventItem(long index, string dataKey)
		{
			// The constructor is internal, so code outside this assembly can only get
			// default(InteractionEventItem), which has Index 0 and a null DataKey.
			this.index = index;
			this.dataKey = dataKey;
		}

		/// <summary>
		/// Gets индекс.
		/// </summary>
		public long Index
		{
			get { return this.index; }
		}

		/// <summary>
		/// Gets ключ данных.
		/// </summary>
		public string DataKey
		{
			get { return this.dataKey; }
		}
	}
}
