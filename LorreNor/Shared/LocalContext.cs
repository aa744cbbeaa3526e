using System;
using System.Threading;

namespace LorreNor.Shared
{
	/// <summary>
	///     Сервис для хранения контекста исполнителей задач
	/// </summary>
	internal static class LocalContext
	{
		/// <summary>
		///     Контейнер контекста
		/// </summary>
		private static readonly AsyncLocal<ContextValue> AsyncContextContainer = new AsyncLocal<ContextValue>();

		/// <summary>
		///     Установить идентификатор текущего контекста
		/// </summary>
		public static void SetContext( long contextId )
		{
			// The pointer already stored is kept, so setting the id does not wipe out a pointer
			// set earlier in the same async flow.
			AsyncContextContainer.Value = new ContextValue(
				contextId,
				AsyncContextContainer.Value?.PtrContext ?? IntPtr.Zero );
		}

		/// <summary>
		///     Установить адрес контекста
		/// </summary>
		public static void SetPtrContext( IntPtr ptrContext )
		{
			// The id already stored is kept; with nothing stored yet, the id becomes 0.
			AsyncContextContainer.Value = new ContextValue(
				AsyncContextContainer.Value?.ContextId ?? 0,
				ptrContext );
		}

		/// <summary>
		///     Получить идентификатор контекста текущей задачи
		/// </summary>
		public static long GetCurrentContextId()
		{
			// 0 means no context id has been set in this async flow.
			return AsyncContextContainer.Value?.ContextId ?? 0;
		}

		/// <summary>
		///     Получить адрес контекста текущей задачи
		/// </summary>
		public static IntPtr GetCurrentPtrContext()
		{
			return AsyncContextContainer.Value?.PtrContext ?? IntPtr.Zero;
		}

		/// <summary>
		///     Значения контекста текущего асинхронного вызова
		/// </summary>
		[Serializable]
		private sealed class ContextValue
		{
			/// <summary>
			///     Идентификатор текущего контекста исполнения задачи
			/// </summary>
			public readonly long ContextId;

			/// <summary>
			///     Адрес текущего контекста исполнения задачи
			/// </summary>
			public readonly IntPtr PtrContext;

			/// <summary>
			///     Конструктор
			/// </summary>
			/// <param name="contextId">Идентификатор текущего контекста исполнения задачи</param>
			/// <param name="ptrContext">Адрес текущего контекста исполнения задачи</param>
			public ContextValue( long contextId, IntPtr ptrContext )
			{
				// Values are immutable and a new instance is made on each change, so a change in a
				// child async flow never alters the value seen by its parent flow.
				ContextId = contextId;
				PtrContext = ptrContext;
			}
		}
	}
}
