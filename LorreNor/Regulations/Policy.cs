using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using LorreNor.ProcessFlow.Helpers;

namespace LorreNor.Regulations
{
	/// <summary>
	/// Описывает политику, определяемую регламентом.
	/// </summary>
	[Serializable]
	public abstract class Policy : ICloneable
	{
		/// <summary>
		/// Инициализирует новый экземпляр <see cref="Policy"/>.
		/// </summary>
		/// <param name="name">Имя политики. Должно совпадать имя класса производного от <see cref="Policy"/>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="name"/> not specified.</exception>
		protected Policy(string name)
		{
			// A whitespace-only name is also rejected, with ArgumentNullException.
			if (String.IsNullOrWhiteSpace(name))
			{
				throw new ArgumentNullException("name");
			}

			Name = name;
		}

		/// <summary>
		/// Возвращает имя текущей политики.
		/// Как правило, совпадает с именем класса, описывающего политику.
		/// </summary>
		/// <example>
		/// Имя класса - <see cref="AuthorizationPolicy"/>, значение свойства <see cref="Policy.Name"/> - AuthorizationPolicy.
		/// </example>
		[Browsable(false)]
		public string Name { get; private set; }

		/// <summary>
		/// Возвращает строковое представление политики.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Возвращает копию текущей политики.
		/// Данный метод является виртуальным и может быть переопределён в производных классах.
		/// </summary>
		/// <returns>Клонированная политика.</returns>
		protected virtual Policy MakeCloneOverride()
		{
			// A shallow copy: reference-typed members are shared with the original unless a
			// derived class overrides this.
			return (Policy)this.MemberwiseClone();
		}

		object ICloneable.Clone()
		{
			return this.MakeCloneOverride();
		}
	}

	/// <summary>
	/// Колллекция для хранения <see cref="Policy"/>. Предоставляет возможность доступа к элементам как по ключу, так и по индексу.<br/>
	/// Перед добавлением <see cref="Policy"/> выполняется проверка ключа для дублирующих значений.
	/// </summary>
	[Serializable]
	public sealed class PolicyCollection : KeyedCollection<Type, Policy>
	{
		protected override Type GetKeyForItem(Policy item)
		{
			// The key is the runtime type, so each element holds at most one policy per concrete
			// class.
			return item.GetType();
		}

		/// <summary>
		/// Возвращает словарь для текущего экземпляра <see cref="PolicyCollection"/>.
		/// </summary>
		public IDictionary<Type, Policy> InternalDictionary
		{
			get
			{
				// Dictionary is null until the first item is added, so an empty dictionary is used
				// instead.
				return new LorreNor.ProcessFlow.Helpers.ReadOnlyDictionary<Type, Policy>(this.Dictionary ?? new Dictionary<Type, Policy>(0));
			}
		}
	}
}
