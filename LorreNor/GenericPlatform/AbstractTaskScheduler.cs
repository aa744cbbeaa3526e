using System.Threading;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Планировщик задач выполнения.
	/// </summary>
	abstract class AbstractTaskScheduler
	{
		private readonly GenericTasksManager manager;


		protected AbstractTaskScheduler(GenericTasksManager manager)
		{
			this.manager = manager;
		}


		/// <summary>
		/// The manager may be null, because this constructor does not check it.
		/// </summary>
		public GenericTasksManager Manager
		{
			get { return this.manager; }
		}


		/// <summary>
		/// Способен ли данный планировщик быть активным.
		/// </summary>
		public abstract bool IsAlive { get; }


		/// <summary>
		/// Проверяет, поддерживается ли данный тип задания.
		/// </summary>
		/// <param name="executionMode">Тип проверяемого задания.</param>
		public abstract bool CheckSupport(GenericTaskExecutionMode executionMode);		


		/// <summary>
		/// Добавление экземпляра задания к исполнению.
		/// </summary>
		/// <param name="taskInstance">Экземпляр задания.</param>
		/// <param name="taskOwner">Фабрика заданий-владелец.</param>
		/// <param name="callback">Задание для выполнения.</param>
		/// <param name="taskContext">Контекст выполнения.</param>
		/// <returns>Признак успешного добавления.</returns>
		public abstract bool QueueUserWorkItem(ITaskInstanceInternal taskInstance, AbstractTaskFactory taskOwner, WaitCallback callback, TaskContext taskContext);
	}
}
