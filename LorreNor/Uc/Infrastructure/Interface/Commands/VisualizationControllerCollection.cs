using System;
using System.Collections.Generic;
using System.Linq;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
	/// <summary>
	/// Коллекция контроллеров визуализации
	/// </summary>
	public sealed class VisualizationControllerCollection : IDisposable
	{
		// Здесь храняться контроллеры со связкой в виде id элемента
		private Dictionary<Guid, List<IVisualizationElementController>> allControllers;

		/// <summary>
		/// Создает объект
		/// </summary>
		/// <param name="name">Имя объекта</param>
		/// <exception cref="ArgumentNullException">name равен null или пуст</exception>
		public VisualizationControllerCollection(string name)
		{
			if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
			Id = Guid.NewGuid();
			Name = name;
			allControllers = new Dictionary<Guid, List<IVisualizationElementController>>();
		}

		private void GuardIsDisposed()
		{
			if (allControllers == null) throw new InvalidOperationException("VisualizationControllerCollection is disposed");
		}

		/// <summary>
		/// ID
		/// </summary>
		public Guid Id { get; }

		/// <summary>
		/// Наименование
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Обновляет список контроллеров поверх исходного списка
		/// </summary>
		/// <param name="elements">Исходный список контекста</param>
		/// <returns>Список объектов, для которых не созданы контроллеры</returns>
		public List<VisualizationElementBase> UpdateControllersList(VisualizationElementCollection elements)
		{
			GuardIsDisposed();
			// A copy of the keys; entries left in it after the loop have no matching element and
			// are destroyed below.
			List<Guid> idFromElements = new List<Guid>(allControllers.Keys);
			List<VisualizationElementBase> holeElements = new List<VisualizationElementBase>();
			// Проходим по всем контекстам
			foreach (VisualizationElementBase element in elements)
			{
				// Если для элемента уже есть контроллеры - они переиспользуются,
				// иначе элемент возвращается как элемент без контроллера
				if (idFromElements.Contains(element.Id))
					idFromElements.Remove(element.Id);
				else
					holeElements.Add(element);
			}

			// Теперь подчищаем те контроллеры, которые "осиротели" без оболочного контекста
			foreach (Guid key in idFromElements)
			{
				List<IVisualizationElementController> currentControllers;

				// Получаем список объектов, которые нужно будет удалить
				if (allControllers.TryGetValue(key, out currentControllers))
				{
					// удаляем
					foreach (IVisualizationElementController item in currentControllers)
						item.Destroy();
				}

				// Удаляем из карты
				allControllers.Remove(key);
			}
			// The caller is expected to create controllers for these elements and register them
			// with AddController.
			return holeElements;
		}

		/// <summary>
		/// Добавляет контроллер
		/// </summary>
		/// <param name="context">Элемент для задания контекста</param>
		/// <param name="controller">Контроллер элемента визуализации</param>
		public void AddController(VisualizationElementBase context, IVisualizationElementController controller)
		{
			GuardIsDisposed();
			List<IVisualizationElementController> currentControllers;
			if (!allControllers.TryGetValue(context.Id, out currentControllers))
			{
				currentControllers = new List<IVisualizationElementController>();
				allControllers.Add(context.Id, currentControllers);
			}
			// The same controller instance may not be registered twice for one element.
			if(currentControllers.Contains(controller)) throw new InvalidOperationException();// Одинаковые ссылки контроллера
			currentControllers.Add(controller);
		}

		/// <summary>
		/// Возвращает список всех контроллеров
		/// </summary>
		/// <returns>Список всех контроллеров</returns>
		public IEnumerable<IVisualizationElementController> GetAllControllers()
		{
			GuardIsDisposed();
			// Lazy; the query reads the dictionary when enumerated, so enumerating after Dispose
			// or during changes fails.
			return allControllers.SelectMany(x => x.Value);
		}

		private void DestroyControllers()
		{
			GuardIsDisposed();
			foreach (KeyValuePair<Guid, List<IVisualizationElementController>> valuePair in allControllers)
			{
				List<IVisualizationElementController> controllers = valuePair.Value;
				foreach (IVisualizationElementController controller in controllers)
					controller.Destroy();
				controllers.Clear();
			}
			allControllers.Clear();
		}

		public void Dispose()
		{
			// DestroyControllers is skipped when already disposed, so Dispose may be called
			// repeatedly without throwing.
			if(allControllers != null && allControllers.Count > 0)
				DestroyControllers();
			allControllers = null;
		}
	}
}
