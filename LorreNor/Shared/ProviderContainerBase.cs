using System;
using LorreNor.Properties;
#if SERVUCE_CONTRACTS
using LanneTra.ServiceContracts;
#endif

namespace LorreNor.Shared
{
	/// <summary>
	/// Абстрактный контейнер, в котором будет храниться провайдер
	/// </summary>
	public abstract class ProviderContainerBase<TRegisterAsType> : IProviderContainer<TRegisterAsType>
	{
		private readonly Guid containerId;
		private bool enabled;
		private readonly string providerId;

		/// <summary>
		/// При расширении класса необходимо создать свое значение для хранения id контейнера, поэтому вызываем
		/// базовый конструктор
		/// </summary>
		protected ProviderContainerBase(string providerId)
		{
			if (providerId == null) throw new ArgumentNullException("providerId");
			
			containerId = Guid.NewGuid();
			this.providerId = providerId;
			enabled = true;
		}

		#region Нужно реализовать
		/// <summary>
		/// Получение поставщика
		/// </summary>
		public TRegisterAsType Provider
		{
			get
			{
				TRegisterAsType result;
				if (!TryGetProvider(out result)) throw new InvalidOperationException(Resources.PS_ProviderWaitToRemove);

				return result;
			}
		}

		/// <summary>
		/// Получение ключа контейнера
		/// </summary>
		public virtual Guid ContainerId
		{
			get
			{
				return containerId;
			}
		}

		/// <summary>
		/// Включить или выключить контейнер. Если контейнер выключен, то не применяется при поиске
		/// </summary>
		public virtual bool Enabled
		{
			get { return enabled && !WaitRemove; }
			set { enabled = value; }
		}
		

		/// <summary>
		/// Возвращает true, если контейнер подлежит удалению, и доступ к поставщику выдает ошибку,
		/// иначе false.
		/// </summary>
		public virtual bool WaitRemove
		{
			get
			{
				TRegisterAsType trash;
				return !TryGetProvider(out trash);
			}
		}

		/// <summary>
		/// Получить поставщика
		/// </summary>
		/// <param name="provider">Полученный поставщик</param>
		/// <returns><c>true</c> в случае успешного получения</returns>
		public abstract bool TryGetProvider(out TRegisterAsType provider);

		/// <summary>
		/// Возвращает ключ
		/// </summary>
		public virtual string ProviderId
		{
			get { return providerId; }
		}

		/// <summary>
		/// Возвращает тип. Это то, под чем будет фигурировать сервис.
		/// </summary>
		public virtual Type RegisterAsType
		{
			get { return typeof(TRegisterAsType); }
		}
		#endregion

		#region Дополнительные методы
		/// <inheritdoc />
		public bool TryGetProvider(out object provider)
		{
			provider = null;

			TRegisterAsType typedProvider;
			if (!TryGetProvider(out typedProvider)) return false;
			provider = typedProvider;
			return true;
		}

		object IProviderContainer.Provider
		{
			get { return Provider; }
		}
		/// <inheritdoc />
		public virtual Type ProviderType
		{
			get { return Provider.GetType(); }
		}
		#endregion
	}
}
