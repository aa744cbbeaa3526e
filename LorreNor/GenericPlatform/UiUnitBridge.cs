#nullable enable

using System;
using System.Collections.Concurrent;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Контейнер открытых данных
	/// </summary>
	public class UiUnitBridge : IDisposable
	{
		/// <summary>
		/// Контейнер значений
		/// </summary>
		private class ItemContainer
		{
			/// <summary>
			/// The key is issued when an entry is created and is needed later to change that entry
			/// through Set.
			/// </summary>
			public readonly Guid SecretKey;

			public object Item;

			/// <summary>
			/// Конструктор
			/// </summary>
			/// <param name="value">Значение</param>
			public ItemContainer(object value)
			{
				SecretKey = Guid.NewGuid();
				Item = value;
			}

			/// <summary>
			/// Конструктор
			/// </summary>
			/// <param name="secretKey">Секретный ключ</param>
			/// <param name="value">Значение</param>
			public ItemContainer(Guid secretKey, object value)
			{
				SecretKey = secretKey;
				Item = value;
			}
		}

		/// <summary>
		/// Entries are keyed by the type argument, not the runtime type, so
		/// Add&lt;Base&gt;(derived) is found only with Get&lt;Base&gt;.
		/// </summary>
		private readonly ConcurrentDictionary<Type, ItemContainer> properties;
		private IGenericContentControl? owner;

		internal UiUnitBridge(IGenericContentControl? owner)
		{
			this.owner = owner;
			properties = new ConcurrentDictionary<Type, ItemContainer>();
		}

		/// <summary>
		/// Создать ассоциацию с контенер-контрола, контролируемого пользовательским контроллером
		/// </summary>
		/// <param name="owner">Контенер-контрол</param>
		/// <returns>Контейнер открытых данных</returns>
		public static UiUnitBridge CreateUnitBridge(object owner)
		{
			if (null == owner)
				throw new ArgumentNullException(nameof(owner));

			// Only a content control is accepted as owner; any other object gives
			// ArgumentException.
			if (!(owner is IGenericContentControl control))
				throw new ArgumentException(nameof(owner));

			return new UiUnitBridge(control);
		}

		internal IGenericContentControl? Owner => owner;

		/// <summary>
		/// Добавить объект
		/// </summary>
		/// <param name="value">Значение</param>
		/// <typeparam name="TType">Репрезентативный тип значения</typeparam>
		/// <returns>Секретный ключ</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null</exception>
		/// <exception cref="InvalidOperationException">Объект уже добавлен</exception>
		public Guid Add<TType>(TType value)
		{
			if (null == value)
				throw new ArgumentNullException(nameof(value));

			var item = new ItemContainer(value);
			// One entry per type argument: a second Add for the same type throws instead of
			// replacing the value.
			if (!properties.TryAdd(typeof(TType), item))
				throw new InvalidOperationException(
					$"Запись с аналогичным ключем [{typeof(TType)}] уже зарегистрирована");

			// The caller has to keep this key; without it Set on this type throws for any other
			// key.
			return item.SecretKey;
		}

		/// <summary>
		/// Установить или обновить объект
		/// </summary>
		/// <param name="secretKey">Секретный ключ</param>
		/// <param name="value">Значение</param>
		/// <typeparam name="TType">Репрезентативный тип значения</typeparam>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null</exception>
		/// <exception cref="InvalidOperationException">Объект с данным секретным ключем не был добавлен ранее</exception>
		public void Set<TType>(Guid secretKey, TType value)
		{
			if (null == value)
				throw new ArgumentNullException(nameof(value));

			var item = new ItemContainer(secretKey, value);

			// If no entry exists yet, the caller's key becomes the entry's secret key.
			if (properties.TryAdd(typeof(TType), item))
				return;

			if (properties.TryGetValue(typeof(TType), out var existItem))
			{
				// An existing entry can be changed only with the key it was created with.
				if (item.SecretKey != existItem.SecretKey)
					throw new InvalidOperationException(
						$"Запись с данным ключем [{typeof(TType)}] не может быть модифицирована для секретного ключа [{secretKey}]");

				// The value is changed in place, so the original key stays valid.
				existItem.Item = value;
			}
			else if (!properties.TryAdd(typeof(TType), item))
				throw new InvalidOperationException(
					$"Не удалось обновить запись с ключем [{typeof(TType)}] т.к. возник конфилкт одновременных изменений");
		}

		/// <summary>
		/// Получить объект по ключу
		/// </summary>
		/// <typeparam name="TType">Репрезентативный тип значения</typeparam>
		/// <returns>Значение</returns>
		/// <exception cref="InvalidOperationException">По данному ключу объект не найден</exception>
		public TType Get<TType>()
		{
			if (!properties.TryGetValue(typeof(TType), out var item))
				throw new InvalidOperationException($"Запись с ключем [{typeof(TType)}] не найдена");

			// A missing entry and a type mismatch throw the same message.
			if (!(item.Item is TType result))
				throw new InvalidOperationException($"Запись с ключем [{typeof(TType)}] не найдена");

			return result;
		}

		/// <summary>
		/// Добавить объект
		/// </summary>
		/// <param name="value">Значение</param>
		/// <typeparam name="TType">Репрезентативный тип значения</typeparam>
		/// <returns><see langword="true"/> удалось добавить объект</returns>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null</exception>
		public bool TryAdd<TType>(TType value)
		{
			if (null == value)
				throw new ArgumentNullException(nameof(value));

			// No exception for a duplicate type; false is returned and the key of the new entry is
			// lost, so the value cannot be changed later through Set.
			return properties.TryAdd(typeof(TType), new ItemContainer(value));
		}

		/// <summary>
		/// Попытка получить объект
		/// </summary>
		/// <param name="value">Значение</param>
		/// <typeparam name="TType">Репрезентативный тип значения</typeparam>
		/// <returns><see langword="true"/> объект найден</returns>
		public bool TryGet<TType>(out TType value)
		{
			if (!properties.TryGetValue(typeof(TType), out var item))
			{
				value = default;
				return false;
			}

			if (!(item.Item is TType result))
			{
				value = default;
				return false;
			}

			value = result;
			return true;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// After Dispose the bridge can still be used; it just starts empty and has no owner.
			properties.Clear();
			owner = null;
		}
	}
}
