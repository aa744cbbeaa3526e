using LorreNor.Shared;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Определяет свойства для работы с окружением выполнения пользовательской задачи.
	/// Любое изменение свойств в данной структуре возможно только в текущем методе
	/// на время выполнения задачи и без обращения к дальнейшим компонентам, для которых по цепочке
	/// будет вызываться задача.
	/// Если необходимо сохранить изменения, то необходимо осуществлять планирование повторного вызова текущей задачи.
	/// </summary>
	public class GenericUserTaskEnvironment
	{
		/// <summary>
		/// The node and services are required; named parameters and call context may be null, for
		/// example when no external system supplied them.
		/// </summary>
		internal GenericUserTaskEnvironment(GenericUserTaskNode userTaskNode, IReadOnlyServiceCollection services, IReadonlyNamedParameters namedParameters, IDataContext callContext)
		{
			UserTaskNode = userTaskNode ?? throw new System.ArgumentNullException(nameof(userTaskNode));
			Services = services ?? throw new System.ArgumentNullException(nameof(services));
			NamedParameters = namedParameters;
			CallContext = callContext;
		}

		/// <summary>
		/// Возвращает текущую пользовательскую задачу.
		/// </summary>
		public GenericUserTaskNode UserTaskNode { get; }

		/// <summary>
		/// Возвращает сервисы, которые доступны для данной пользовательской задачи.
		/// </summary>
		public IReadOnlyServiceCollection Services { get; }

		/// <summary>
		/// Возвращает именованные параметры, установленные для пользовательской задачи.
		/// Данное значение может быть <c>NULL</c>.
		/// Если был инициирован вызов внешним планировщиком, то в данном свойстве будут заполнены параматры
		/// вызова, которые были переданый из внешней системы.
		/// </summary>
		internal IReadonlyNamedParameters NamedParameters { get; }

		/// <summary>
		/// Возвращает контекст вызова текущий пользовательской задачи. Контекст вызова может быть задан внешней системой
		/// в момент инициирования вызова методов класса <see cref="IGenericUserTasksService" />.
		/// Данное значение может быть <c>NULL</c>.
		/// </summary>
		internal IDataContext CallContext { get; }
	}
}
