using System;

namespace LorreNor.Uc.Infrastructure.Interface.Services
{
	/// <summary>
	/// Преобразователь сущностей одного вида в другой.
	/// </summary>
	public interface IEntityTranslator
	{
		/// <summary>
		/// Может ли преобразователь перевести тип источника в целевой тип.
		/// </summary>
		bool CanTranslate(Type targetType, Type sourceType);

		/// <summary>
		/// Может ли преобразователь перевести тип источника в целевой тип.
		/// </summary>
		bool CanTranslate<TTarget, TSource>();

		/// <summary>
		/// Преобразование объекта в целевой тип.
		/// </summary>
		object Translate(IEntityTranslatorService service, Type targetType, object source);

		/// <summary>
		/// Преобразование объекта в целевой тип.
		/// </summary>
		TTarget Translate<TTarget>(IEntityTranslatorService service, object source);
	}

	/// <summary>
	/// Сервис преобразования сущностей.
	/// </summary>
	public interface IEntityTranslatorService
	{
		/// <summary>
		/// Может ли сервис перевести тип источника в целевой тип.
		/// </summary>
		bool CanTranslate(Type targetType, Type sourceType);

		/// <summary>
		/// Может ли сервис перевести тип источника в целевой тип.
		/// </summary>
		bool CanTranslate<TTarget, TSource>();

		/// <summary>
		/// Преобразование объекта в целевой тип.
		/// </summary>
		object Translate(Type targetType, object source);

		/// <summary>
		/// Преобразование объекта в целевой тип.
		/// </summary>
		TTarget Translate<TTarget>(object source);

		/// <summary>
		/// Регистрация преобразователя.
		/// </summary>
		void RegisterEntityTranslator(IEntityTranslator translator);

		/// <summary>
		/// Отмена регистрации преобразователя.
		/// </summary>
		void RemoveEntityTranslator(IEntityTranslator translator);
	}

	/// <summary>
	/// Ошибка преобразования сущности.
	/// </summary>
	[Serializable]
	public class EntityTranslatorException : Exception
	{
		/// <summary>
		/// Создает исключение.
		/// </summary>
		public EntityTranslatorException() : base("Преобразователь для указанных типов не найден.")
		{
		}

		/// <summary>
		/// Создает исключение с сообщением.
		/// </summary>
		public EntityTranslatorException(string message) : base(message)
		{
		}

		/// <summary>
		/// Создает исключение с сообщением и внутренним исключением.
		/// </summary>
		public EntityTranslatorException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// Конструктор десериализации.
		/// </summary>
		protected EntityTranslatorException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
	}
}
