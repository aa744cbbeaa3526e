using System;

namespace LorreNor.Instrumentation
{
	/// <summary>
	/// Диапазон идентификаторов событий: Count номеров, начиная со Start.
	/// </summary>
	public sealed class IdInterval
	{
		public IdInterval(int start, int count)
		{
			if (count <= 0)
				throw new ArgumentOutOfRangeException(nameof(count));
			Start = start;
			Count = count;
		}

		public int Start { get; }

		public int Count { get; }

		/// <summary>
		/// Идентификатор со смещением offset от начала диапазона; смещение вне диапазона - ошибка.
		/// </summary>
		public int Shift(int offset)
		{
			if (offset < 0 || offset >= Count)
				throw new ArgumentOutOfRangeException(nameof(offset), offset, $"Смещение вне диапазона [{Start}; {Start + Count - 1}]");
			return Start + offset;
		}
	}
}
