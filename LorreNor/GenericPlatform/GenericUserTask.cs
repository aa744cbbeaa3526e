using System;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Представляет базовое описание информации о пользовательской задаче.
	/// </summary>
	/// <remarks>Экземпляры данного типа находятся под управлением ядра платформы.</remarks>
	public abstract class GenericUserTask
	{
		/// <summary>
		/// Kept in a separate field so the setter can report the old and new status to storage.
		/// </summary>
		private GenericUserTaskAvailabilityStatus availabilityStatus;

		/// <summary>
		/// Возвращает признак того, что текущий экземпляр является папкой (под-папкой).
		/// </summary>
		public abstract bool IsFolder { get; }

		internal abstract string Address { get; }

		/// <summary>
		/// Rejects blank display names and a null policy; a null description becomes an empty
		/// string. A null parent is accepted.
		/// </summary>
		internal GenericUserTask(GenericUserTask parent, string displayName, string description, int order, GenericUserTaskAvailabilityStatus availabilityStatus, GenericUserTaskPolicy policy)
		{
			if (string.IsNullOrWhiteSpace(displayName))
				throw new ArgumentException("Отображаемое имя должно быть не нулевой или пустой строкой, а также не может состоять из одних пробелов.", nameof(displayName));
			 
			Parent = parent;
			DisplayName = displayName;
			Description = description ?? string.Empty;
			Order = order;
			this.availabilityStatus = availabilityStatus;
			Policy = policy ?? throw new ArgumentNullException(nameof(policy));
		}

		/// <summary>
		/// Возвращает отображаемое имя текущей пользовательской задачи.
		/// </summary>
		public string DisplayName { get; }

		/// <summary>
		/// Возвращает описание текущей пользовательской задачи.
		/// Данный параметр может являться не нулевой или пустой строкой, если
		/// описание не было задано в атрибуте <see cref="GenericUserTaskOrFolderAttribute" />
		/// </summary>
		public string Description { get; }

		/// <summary>
		/// Возвращает порядок, в котором будет формироваться представление пользовательских задач
		/// для внешней системы. Порядок следования пользовательских задач в папке не обязательно будет
		/// равен порядку вывода задачи, так как платформа может изменить это порядок для достижения
		/// необходимых задач.
		/// </summary>
		public int Order { get; }

		/// <summary>
		/// Only a real change is forwarded to GenericUserTaskStorage, so setting the same status
		/// twice records nothing.
		/// </summary>
		internal GenericUserTaskAvailabilityStatus AvailabilityStatus
		{
			get => availabilityStatus;
			set
			{
				if (availabilityStatus != value)
				{
					var old = availabilityStatus;
					// The field is updated before storage is notified, so the storage callback
					// already sees the new value.
					availabilityStatus = value;
					GenericUserTaskStorage.Storage.ChangeAvailabilityStatus(this, old, value);
				}
			}
		}

		internal GenericUserTask Parent { get; }

		internal GenericUserTaskPolicy Policy { get; }
	}
}
