using System;

namespace LorreNor.Shared
{
	/// <summary>
	/// Базовый класс для ссылочных контейнеров
	/// </summary>
	public abstract class WeakRefProviderContainerBase<TRegisterAsType> : ProviderContainerBase<TRegisterAsType>
	{
		private TRegisterAsType provider;
		private WeakReference weakReference;

		protected WeakRefProviderContainerBase(string providerId) : base(providerId)
		{ 
			
		}

		/// <summary>
		/// Сохранить ссылку на провайдер
		/// </summary>
		/// <param name="pProvider">Сохраняемый провайдер. Никогда не может быть равен null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="pProvider"/> равен null</exception>
		protected void SaveProvider(TRegisterAsType pProvider)
		{
			if (pProvider == null) throw new ArgumentNullException("pProvider");

			// Only one of the two fields is ever set: the weak reference for attributed classes,
			// the strong field otherwise.
			if (pProvider.GetType().IsDefined(typeof(WeakReferenceProviderAttribute), false))
				weakReference = new WeakReference(pProvider);
			else
				provider = pProvider;
			// Set after storing, so RestoreProvider never reads an unassigned slot.
			IsKeepProvider = true;
		}

		/// <summary>
		/// Получить ссылку на провайдер
		/// </summary>
		/// <returns>Ссылка на сохраненный провайдер, если провайдер был освобожден, возвращает null</returns>
		/// <exception cref="InvalidOperationException">Если провайдер еще не был добавлен</exception>
		protected TRegisterAsType RestoreProvider()
		{
			if (!IsKeepProvider) throw new InvalidOperationException();
			// The target can become null between the IsAlive check and this read if collection
			// happens in between.
			if (weakReference != null) return (TRegisterAsType) weakReference.Target;
			return provider;
		}

		/// <summary>
		/// Сохранен ли провайдер
		/// </summary>
		protected bool IsKeepProvider { get; private set; }

		/// <summary>
		/// Возвращает true, если контейнер хранит ссылку на провайдер, но мы собрали мусор и ссылка уже умерла
		/// </summary>
		public override bool WaitRemove
		{
			get
			{
				// Strongly held providers never expire; nothing saved yet also counts as not
				// expired.
				return IsKeepProvider && weakReference != null && !weakReference.IsAlive;
			}
		}
	}
}
