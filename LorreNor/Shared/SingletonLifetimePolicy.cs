using System;
using System.Diagnostics;

namespace LorreNor.Shared
{
	/// <summary>
	/// Политика жизнедеятельности - сингл-тон, т.е. всегда возвращается одинаковое значение
	/// </summary>
	[Serializable]
	[DebuggerDisplay("[SingletonLifetimePolicy={value}]")]
	public sealed class SingletonLifetimePolicy: ILifetimePolicy
	{
		/// <summary>
		/// Объект, которым мы синхронизируемся
		/// </summary>
		private readonly object lockObject = new object();

		/// <summary>
		/// Конструктор, создающий политику "сингл-тон" без заранее заданного значения
		/// </summary>
		public SingletonLifetimePolicy() : this(null)
		{

		}

		/// <summary>
		/// Конструктор, создающий политику "сингл-тон" с заранее заданным значением
		/// </summary>
		/// <param name="value">Заданное значение. Может быть null</param>
		public SingletonLifetimePolicy(object value)
		{
			// A null value is allowed here and is stored as is.
			SetValue(value);
		}

		private object value;

		#region ILifetimePolicy Members

		/// <summary>
		/// Получение значения из политики жизнедеятельности
		/// </summary>
		/// <returns>Сохраненный объект. Может вернуть null</returns>
		public object GetValue()
		{
			lock (lockObject)
			{
				return value;
			}
		}


		/// <summary>
		/// Сохранение значения в политике жизнедеятельности
		/// </summary>
		/// <param name="newValue">Сохранаяемое значение.</param>
		public void SetValue(object newValue)
		{
			lock (lockObject)
			{
				value = newValue;
			}
		}

		/// <summary>
		/// Удалить значение из политику, так что <see cref="GetValue()"/> вернет null
		/// </summary>
		public void RemoveValue()
		{
			lock (lockObject)
			{
				// Removing disposes the stored value while still holding the lock, so no reader
				// gets the object between disposal and clearing.
				IDisposable disposable = value as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
				value = null;
			}
		}

		#endregion ILifetimePolicy Members

		/// <inheritdoc/>
		public TValue GetValue<TValue>()
		{
			// A null stored value cast to a value type throws here.
			return (TValue)GetValue();
		}
	}
}
