/*
 * Mutable record number pool settings: size, refill interval and error limits.
 */
using System;

namespace LorreNor.DocumentFlow
{
	internal class RecordNumberPoolSettings
	{
		public int MaxErrorCount;
		public TimeSpan ErrorInterval;
		public TimeSpan FillPoolInterval;
		public int Size;
	}
}
