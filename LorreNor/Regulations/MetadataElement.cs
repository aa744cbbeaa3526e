using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text;

using LorreNor.ProcessFlow.Helpers;
using LorreNor.ProcessFlow.Serialization;

namespace LorreNor.Regulations
{
	/// <summary>
	/// Элемент метаданных.
	/// </summary>
	[DebuggerDisplay("{GetType().Name}: {Name},{Id}")]
	[Serializable]
	public abstract class MetadataElement : ISupportsSerialization
	{
		#region Fields

		/// <summary>
		/// Owned children in insertion order. Add, AddRange, SetSingleTypedChild and
		/// GetOrCreateSingleTypedChild set Parent on each child they add.
		/// </summary>
		private readonly List<MetadataElement> children = new List<MetadataElement>();

		private readonly Lazy<PropertyCollection> properties = new Lazy<PropertyCollection>();

		private readonly Lazy<PolicyCollection> policies = new Lazy<PolicyCollection>();

		/// <summary>
		/// Name and Description are read through lazies and are not serialized;
		/// UpdatePropertiesCache rebuilds them in the constructor and after deserialization.
		/// </summary>
		[NonSerialized]
		private Lazy<Property> nameProperty;

		[NonSerialized]
		private Lazy<Property> descriptionProperty;

		/// <summary>
		/// Never Guid.Empty after construction: the constructor assigns a new Guid and the setter
		/// rejects Empty.
		/// </summary>
		private Guid id = Guid.Empty;

		/// <summary>
		/// Отображать ли данный элемент при вычислении его логического пути в каталоге регламента (см. <see cref="MetadataElement.GetFullPath"/>).
		/// </summary>
		protected bool IsInvisibleInPath;
		#endregion

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="MetadataElement"/>.
		/// </summary>
		protected MetadataElement()
		{
			this.id = Guid.NewGuid();
			// Only lazy factories are created here, so the Name and Description properties enter
			// the collection on first access. ImposeFromSerializationElement relies on that.
			this.UpdatePropertiesCache();
		}

		#region Properties

		/// <summary>
		/// Возвращает уникальный идентификатор текущего <see cref="MetadataElement"/>.
		/// </summary>
		public Guid Id
		{
			get
			{
				return this.id;
			}
			internal set
			{
				// ParentId reports Guid.Empty as "no parent", so an element with an Empty id would
				// look parentless.
				if (value == Guid.Empty)
				{
					throw new ArgumentException(string.Format("Идентификатор [{0}] не допустим.", Guid.Empty));
				}
				this.id = value;
			}
		}

		/// <summary>
		/// Возвращает имя текущего <see cref="MetadataElement"/>.
		/// </summary>
		public string Name
		{
			// Reading Name creates the "Name" property with an empty string if it is absent. After
			// that, ImposeFromSerializationElement throws on this instance.
			get { return GetPropertyValue<string>(this.nameProperty); }
			internal set
			{
				SetPropertyValue(this.nameProperty, value);
			}
		}

		/// <summary>
		/// Возвращает описание текущего <see cref="MetadataElement"/>.
		/// </summary>
		public string Description
		{
			get { return GetPropertyValue<string>(this.descriptionProperty); }
			internal set
			{
				SetPropertyValue(this.descriptionProperty, value);
			}
		}

		/// <summary>
		/// Возвращает родительский элемент для данного <see cref="MetadataElement"/>.
		/// </summary>
		public MetadataElement Parent
		{
			get;
			private set;
		}

		/// <summary>
		/// Возвращает <see cref="Guid"/> родительского элемента для данного <see cref="MetadataElement"/>.
		/// </summary>
		public Guid ParentId
		{
			get
			{
				return this.Parent == null ? Guid.Empty : this.Parent.id;
			}
		}

		/// <summary>
		/// Возвращает словарь политик текущего элемента метаданных.
		/// </summary>
		public IDictionary<Type, Policy> Policies
		{
			// A read-only wrapper over the keyed lookup. Changes go through InternalPolicies.
			get { return this.policies.Value.InternalDictionary; }
		}

		/// <summary>
		/// Возвращает словарь пользовательских свойств текущего <see cref="MetadataElement"/>.
		/// </summary>
		public IDictionary<string, Property> Properties
		{
			get { return this.properties.Value.InternalDictionary; }
		}

		/// <summary>
		/// Возвращает все элементы текущего <see cref="MetadataElement"/>.
		/// </summary>
		public IEnumerable<MetadataElement> Children
		{
			get
			{
				// A fresh wrapper on each call over the live list, so later changes to the
				// children show through.
				return new ReadOnlyList<MetadataElement>(this.children);
			}
		}

		/// <summary>
		/// Возвращает родительские элементы данного <see cref="MetadataElement"/>.
		/// </summary>
		public IList<MetadataElement> Ascendants
		{
			get
			{
				return this.GetScanScope(ScanScope.InAscendant).ToList();
			}
		}

		/// <summary>
		/// Возвращает дочерние элементы данного <see cref="MetadataElement"/>.
		/// </summary>
		public IList<MetadataElement> Descendants
		{
			get
			{
				return this.GetScanScope(ScanScope.InDescendant).ToList();
			}
		}

		internal PropertyCollection InternalProperties
		{
			get
			{
				return this.properties.Value;
			}
		}

		internal PolicyCollection InternalPolicies
		{
			get
			{
				return this.policies.Value;
			}
		}

		internal List<MetadataElement> InternalChildren
		{
			get { return this.children; }
		}

		/// <summary>
		/// Возвращает первый дочерний элемент типа <see cref="DomainItemDescriptor"/>.
		/// </summary>
		public DomainItemDescriptor DomainItemDescriptor
		{
			// Looks at the children of this element and of every ascendant, nearest first. First()
			// throws if no DomainItemDescriptor child is found anywhere.
			get { return this.GetTypedChilds<DomainItemDescriptor>(ScanScope.InCurrent | ScanScope.InAscendant).First(); }
		}

		/// <summary>
		/// Возвращает первый дочерний элемент типа <see cref="DomainItemDescriptor"/>.
		/// </summary>
		public DomainItemDescriptor RootDomainItemDescriptor
		{
			// Looks only at the root's direct children. It throws if the root has no
			// DomainItemDescriptor child.
			get { return this.GetTypedChilds<DomainItemDescriptor>(ScanScope.InRoot).First(); }
		}
		#endregion

		#region Properties helpers

		/// <summary>
		/// Вспомогательный метод конструирует свойство объекта. Каждый уникальный вызов метода должен приводить к созданию нового объекта свойства.
		/// </summary>
		/// <param name="name">Имя свойства.</param>
		/// <param name="value">Значение свойства.</param>
		/// <returns>Новый объект свойства.</returns>
		/// <exception cref="InvalidOperationException">Свойство с указанным именем уже создано для данного <see cref="MetadataElement"/>.</exception>
		protected Property PropertyFactory<TProperty>(string name, TProperty value)
		{
			// Returns the existing property for a repeated name, so Name and Description factories
			// re-bind after deserialization instead of duplicating.
			Property property;
			//безопасное обращение к коллекции
			if (CollectionHelpers.TryGet(this.properties.Value, name, out property))
			{
				// For a reference TProperty the default stays null. For a value type a null value
				// becomes a boxed default, e.g. 0 for int.
				if (property.Value == null)
				{
					property.Value = default(TProperty);
				}
				// Stored values of a different type are rejected. A null left by a reference
				// TProperty passes.
				if (property.Value != null && !(property.Value is TProperty))
				{
					throw new InvalidOperationException(string.Format("Не удалось создать свойство [{0}] с типом [{1}]: свойство создано и имеет тип [{2}].", name, typeof(TProperty), property.Value.GetType()));
				}
				return property;
			}
			property = PropertyHelper.CreateProperty(name, value);
			this.properties.Value.Add(property);
			return property;
		}

		private Property NameFactory()
		{
			return PropertyFactory("Name", string.Empty);
		}

		private Property DescriptionFactory()
		{
			return PropertyFactory("Description", string.Empty);
		}

		/// <summary>
		/// Runs after the serializer fills the fields, so the lazies bind to the properties that
		/// were deserialized.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			UpdatePropertiesCache();
			OnDeserializedOverride(context);
		}

		/// <summary>
		/// Позволяет провести дополнительную обработку после десериализации объекта.
		/// </summary>
		/// <param name="context">Контекст десериализации.</param>
		protected virtual void OnDeserializedOverride(StreamingContext context)
		{
		}

		/// <summary>
		/// Called again after deserialization, so overrides must also re-create their own lazies.
		/// </summary>
		internal void UpdatePropertiesCache()
		{
			nameProperty = new Lazy<Property>(NameFactory);
			descriptionProperty = new Lazy<Property>(DescriptionFactory);
			UpdatePropertiesCacheOverride();
		}

		/// <summary>
		/// Позволяет обновить кэш объектов свойств при десериализации объекта.
		/// </summary>
		protected virtual void UpdatePropertiesCacheOverride()
		{
		}

		/// <summary>
		/// Возвращает значение свойства объекта.
		/// </summary>
		/// <typeparam name="TProperty">Тип значения свойства.</typeparam>
		/// <param name="property">Свойство объекта, для которого необходимо получить значение.</param>
		/// <returns>Значение свойства объекта.</returns>
		protected static TProperty GetPropertyValue<TProperty>(Lazy<Property> property)
		{
			// The cast throws InvalidCastException if the stored value has another type.
			return (TProperty)property.Value.Value;
		}

		/// <summary>
		/// Устанавливает значение свойства объекта.
		/// </summary>
		/// <param name="property">Свойство объекта, для которого необходимо установить значение.</param>
		/// <param name="value">Значение свойства.</param>
		protected static void SetPropertyValue(Lazy<Property> property, object value)
		{
			property.Value.Value = value;
		}
		#endregion

		/// <summary>
		/// Добавляет <paramref name="element"/> к дочерним элементам текущего <see cref="MetadataElement"/>.
		/// </summary>
		/// <param name="element">Дочерний <see cref="MetadataElement"/>, который необходимо добавить.</param>
		/// <returns>Добавленный <see cref="MetadataElement"/>.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="element"/> not specified.</exception>
		/// <exception cref="InvalidOperationException">Child already belongs to parent.</exception>
		internal virtual MetadataElement Add(MetadataElement element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			// Both checks reject an element already attached elsewhere. A detached element must
			// have had ClearParent called first.
			if (element.Parent != null)
			{
				throw new InvalidOperationException("Trying to add child that is already owned by another parent.");
			}
			if (element.ParentId != Guid.Empty)
			{
				throw new InvalidOperationException("Trying to add child that is already owned by another parent.");
			}
			this.children.Add(element);
			element.Parent = this;
			return element;
		}

		/// <summary>
		/// Добавляет указанные элементы к дочерним элементам текущего <see cref="MetadataElement"/>.
		/// </summary>
		/// <param name="elements">Коллекция дочерних <see cref="MetadataElement"/>, которые необходимо добавить. Не может быть <c>null</c>.</param>
		/// <exception cref="ArgumentNullException"><paramref name="elements"/> not specified.</exception>
		/// <exception cref="InvalidOperationException">Child already belongs to parent.</exception>
		internal virtual void AddRange(IEnumerable<MetadataElement> elements)
		{
			if (elements == null)
			{
				throw new ArgumentNullException("elements");
			}

			//создаём список, чтобы один и тот же enumerable обрабатывался только 1 раз
			var list = new List<MetadataElement>(elements);

			// All elements are checked before any is attached, so a rejected batch leaves children
			// unchanged. Duplicates within the list are not detected.
			foreach (var element in list)
			{
				if (element.Parent != null)
				{
					throw new InvalidOperationException("Trying to add child that is already owned by another parent.");
				}
				if (element.ParentId != Guid.Empty)
				{
					throw new InvalidOperationException("Trying to add child that is already owned by another parent.");
				}
			}

			this.children.AddRange(list);

			foreach (var element in list)
			{
				element.Parent = this;
			}
		}

		/// <summary>
		/// Устанавливает единственный дочерний элемент указанного типа. При этом, если элемент указанного типа уже существует, то он будет удалён из дочерних элементов текущего  <see cref="MetadataElement"/>.
		/// </summary>
		/// <typeparam name="TChild">Тип дочернего элемента.</typeparam>
		/// <param name="child">Устанавливаемый дочерний элемент.</param>
		/// <exception cref="ArgumentNullException"><paramref name="child"/> not specified.</exception>
		protected void SetSingleTypedChild<TChild>(TChild child) where TChild : MetadataElement
		{
			if (child == null)
			{
				throw new ArgumentNullException("child");
			}

			// Only the first child of TChild or a derived type is replaced. The removed child
			// loses its Parent, and the new child gets this as Parent.
			var singleChild = (TChild)this.children.FirstOrDefault(c => c is TChild);

			if (singleChild != null)
			{
				this.children.Remove(singleChild);
				singleChild.ClearParent();
			}

			this.children.Add(child);
			child.Parent = this;
		}

		/// <summary>
		/// Возвращает единственный дочерний элемент заданного типа.
		/// </summary>
		/// <typeparam name="TChild">Тип дочернего элемента.</typeparam>
		/// <returns>Найденный элемент, либо значение по умолчанию для данного типа.</returns>
		protected TChild GetSingleTypedChild<TChild>() where TChild : MetadataElement
		{
			// SingleOrDefault throws if more than one child matches TChild.
			return (TChild)children.SingleOrDefault(c => c is TChild);
		}

		/// <summary>
		/// Возвращает единственный дочерний элемент заданного типа.
		/// </summary>
		/// <typeparam name="TChild">Тип дочернего элемента.</typeparam>
		/// <param name="factory">Метод-фабрика, вызываемый для создания дочернего элемента нужного типа.</param>
		/// <returns>Найденный или созданный элемент, либо значение по умолчанию для данного типа.</returns>
		protected TChild GetOrCreateSingleTypedChild<TChild>(Func<TChild> factory) where TChild : MetadataElement
		{
			var child = GetSingleTypedChild<TChild>();

			if (child != null)
			{
				return child;
			}
			if (factory == null)
			{
				throw new ArgumentNullException("factory");
			}

			child = factory();
			this.children.Add(child);
			child.Parent = this;

			return child;
		}

		/// <summary>
		/// The order is: self, then children depth-first (each child before its own subtree), then
		/// parent or ascendants, then root. It is lazy, so the tree must not change during
		/// enumeration.
		/// </summary>
		private IEnumerable<MetadataElement> GetScanScope(ScanScope scanScope)
		{
			if ((scanScope & ScanScope.InCurrent) == ScanScope.InCurrent)
			{
				yield return this;
			}
			if ((scanScope & ScanScope.InChilds) == ScanScope.InChilds || (scanScope & ScanScope.InDescendant) == ScanScope.InDescendant)
			{
				foreach (var item in children)
				{
					yield return item;
						// InDescendant recurses with InDescendant only, so each subtree is visited
						// once.
						if ((scanScope & ScanScope.InDescendant) == ScanScope.InDescendant)
						{
							foreach (var chItem in item.GetScanScope(ScanScope.InDescendant))
							{
								yield return chItem;
							}
						}
				}
			}
			// root starts at this. InParent moves it one level up, so InAscendant then continues
			// above the parent instead of yielding it again.
			var root = this;
			if ((scanScope & ScanScope.InParent) == ScanScope.InParent)
			{
				//у данного элемента может не быть родителя (например, если на него нет ссылки со стороны владельца)
				if (root.Parent != null)
				{
					root = root.Parent;
					yield return root;
				}
			}
			if ((scanScope & ScanScope.InAscendant) == ScanScope.InAscendant)
			{
				while (root.Parent != null)
				{
					root = root.Parent;
					yield return root;
				}
			}
			//обход до корневого элемента: если стоит и ascendant и root - не отдаём данные (потому что это уже сделано в ascendant),
			//если стоит parent и не root или стоит root - ищем корневой элемент и отдаём
			if ((scanScope & ScanScope.InRoot) == ScanScope.InRoot)
			{
				// InAscendant has already yielded the root as its last element, unless this
				// element is the root itself. In that case nothing is yielded.
				if ((scanScope & ScanScope.InAscendant) == ScanScope.InAscendant)
				{
					yield break;
				}
				//если указан parent и он уже является корневым элементом, то он уже отдан
				if ((scanScope & ScanScope.InParent) == ScanScope.InParent && root.Parent == null)
				{
					yield break;
				}
				while (root.Parent != null)
				{
					root = root.Parent;
				}
				yield return root;
			}
		}

		/// <summary>
		/// Возвращает все дочерние элементы указанного типа.
		/// </summary>
		/// <typeparam name="TType">Тип элементов, которые необходимо вернуть.</typeparam>
		/// <param name="scanScope">Область выполнения поиска дочерних элементов.</param>
		/// <returns>Дочерние элементы указанного типа.</returns>
		/// <seealso cref="MetadataElement.ScanScope"/>.
		/// <remarks>BFS-обход с отрезающим фильтром.</remarks>
		public IEnumerable<TType> GetTypedChilds<TType>(MetadataElement.ScanScope scanScope)
		{
			// Returns the direct children of each element in scope, not the scope elements
			// themselves. With InChilds|InDescendant the nodes appear in the order that
			// GetScanScope yields them.
			var result = GetScanScope(scanScope) //получим все объекты из заявленного scope (BFS)
				.SelectMany(level => level.children, (level, i) => new { level, i }) //получим пары каждый объект + его дочерние объекты (естественно, отсеку все с избыточным типом)
				.Where(a => a.i is TType ) //отсечём все ненужные. ВАЖНО, поскольку делаем SelectMany, то далее юзаем еще маппинг типа.
				.Select(a => (TType)(object)a.i); //маппим тип оставшихся = дочерние объекты, тип которых подходит.
			return result;
		}

		/// <summary>
		/// Возвращает все дочерние элементы указанного типа, удовлетворяющие предикату <paramref name="predicate"/>.
		/// </summary>
		/// <typeparam name="TType">Тип элементов, которые необходимо вернуть.</typeparam>
		/// <param name="scanScope">Область выполнения поиска дочерних элементов.</param>
		/// <param name="predicate">Функция для проверки необходимых элементов.</param>
		/// <returns>Дочерние элементы указанного типа, удовлетворяющие предикату <paramref name="predicate"/>.</returns>
		/// <seealso cref="MetadataElement.ScanScope"/>.
		public IEnumerable<TType> GetTypedChilds<TType>(MetadataElement.ScanScope scanScope, Func<TType, bool> predicate)
		{
			var result = GetScanScope(scanScope) //получим все объекты из заявленного scope (BFS)
				.SelectMany(level => level.children, (level, i) => new { level, i }) //получим пары каждый объект + его дочерние объекты (естественно, отсеку все с избыточным типом)
				.Where(a => a.i is TType && predicate((TType)(object)a.i))  //отсечём все ненужные. ВАЖНО, поскольку делаем SelectMany, то далее юзаем еще маппинг типа.
				.Select(a => (TType)(object)a.i); //маппим тип оставшихся = дочерние объекты, тип которых подходит.
			return result;
		}

		/// <summary>
		/// Возвращает последний найденный элемент указанного типа в текущей ветви.
		/// Благодаря этому методу можно, например, найти родительский <see cref="DomainGroupDescriptor"/> для
		/// <see cref="DomainItemDescriptor"/>, для которых в главе регламента указан адрес элемента-каталога. Вызывается на дочернем
		/// элементе, свойство <see cref="MetadataElement.Parent"/> которого не имеет значения <c>null</c>.
		/// Если элемент последнего найденного с типом <typeparamref name="TAscendant"/> элементов в ветви не принадлежит к типу
		/// <typeparamref name="TAscendant"/>, и параметр <paramref name="throwOnNotFound"/> равен <c>true</c>, то возникает исключение
		/// <see cref="InvalidOperationException"/>, т. к. при равенстве значения данного параметра <c>false</c>, вместо исключения
		/// возвращается значение <c>null</c>.
		/// </summary>
		/// <typeparam name="TAscendant">Тип искомого элемента.</typeparam>
		/// <param name="throwOnNotFound">Выбрасывать ли исключение, если найденный последним в ветви элемент не принадлежит к типу
		/// <typeparamref name="TAscendant"/>. Неявно значение параметра равно <c>true</c>.</param>
		/// <returns>Последний найденный элемент искомого типа в ветви или <c>null</c>.</returns>
		public TAscendant GetLastAscendantOf<TAscendant>(bool throwOnNotFound = true) where TAscendant : MetadataElement
		{
			// Starts with this and walks up to the root, keeping the topmost match. For example,
			// with C under B under A, where A and C are TAscendant, the result is A.
			var item = this;
			var result = this as TAscendant;
			while (item.Parent != null)
			{
				if (item.Parent is TAscendant)
				{
					result = (TAscendant)item.Parent;
				}
				item = item.Parent;
			}
			if (result == null && throwOnNotFound)
			{
				throw new InvalidOperationException(string.Format("Искомый элемент типа [{0}] не найден в дереве элементов.", typeof(TAscendant)));
			}
			return result;
		}

		/// <summary>
		/// Возвращает корневой элемент текущей ветви <see cref="MetadataElement"/>.
		/// </summary>
		public MetadataElement GetRoot()
		{
			var item = this;
			while (item.Parent != null)
			{
				item = item.Parent;
			}
			return item;
		}

		/// <summary>
		/// Возвращает элементы, соответствующие указанному пути. Пути указываются из текущего элемента.
		/// </summary>
		/// <param name="path">Путь для поиска <see cref="MetadataElement"/>, не начинающийся с /. Например, folderName/.../subFolderName/.../subSubFolderName</param>
		/// <returns>Дочерние <see cref="MetadataElement"/>, удовлетворяющие заданному пути, или пустая коллекция (если таковые не найдены).</returns>
		public IEnumerable<MetadataElement> GetElements(string path)
		{
			if (String.IsNullOrEmpty(path))
			{
				throw new ArgumentException("path is null or empty.", "path");
			}
			if (path[0] == '/')
			{
				throw new ArgumentException("Путь при поиске элемента не может начинаться со '/'.", "path");
			}
			return this.GetElements(path, 0);
		}

		IEnumerable<MetadataElement> GetElements(string path, int position)
		{
			if (String.IsNullOrEmpty(path))
			{
				// Reached when a path ends with '/', e.g. "a/": position then equals the length
				// and the result is empty.
				return EmptyArray;
			}
			if (position >= path.Length)
			{
				return EmptyArray;
			}
			var index = path.IndexOf('/', position);
			if (index < 0)
			{
				var name = path.Substring(position);
				// Name matching is ordinal and case-sensitive, while Validate compares names
				// ignoring case.
				return children.Where(i => String.Equals(i.Name, name)).ToList();
			}
			else
			{
				var name = path.Substring(position, index - position);
				position = index + 1;

				// Only the first child with a matching name is descended into. Siblings with the
				// same name further on are ignored, even if the first one leads nowhere.
				foreach (var i in children.Where(i => String.Equals(i.Name, name)))
				{
					return i.GetElements(path, position);
				}
				return EmptyArray;
			}
		}

		/// <summary>
		/// Возвращает логический путь текущего <see cref="MetadataElement"/>.
		/// </summary>
		/// <param name="skipRoot">Пропустить ли при вычислении логического пути корневой элемент.</param>
		/// <returns>Логический путь</returns>
		public string GetPath(bool skipRoot = true)
		{
			var sb = new StringBuilder(1024);
			// Reverse buffers the chain root-first. Elements with IsInvisibleInPath are skipped,
			// and skipRoot drops the first visible element, which may not be the actual root.
			foreach (var element in this.GetScanScope(ScanScope.InCurrent | ScanScope.InAscendant).Reverse())
			{
				if (element.IsInvisibleInPath)
				{
					continue;
				}
				if (skipRoot)
				{
					skipRoot = false;
					continue;
				}
				sb.Append(element.Name);
				sb.Append('/');
			}

			if (sb.Length > 0)
			{
				// Removes the trailing '/'. For A/B/C with skipRoot, the result is "B/C".
				sb.Length = (sb.Length - 1);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Возвращает полный логический путь для текущего <see cref="MetadataElement"/>, начиная с корневого домена.
		/// </summary>
		/// <param name="useRootDomainItem">Вычислить полноый логический путь объекта, начиная с корневого домена.
		/// Данный параметр является важным в случае, когда в сохраняемый регламент встраиваются ссылки на другие регламенты.
		/// Например, <see cref="NamespaceObject"/> регламента X содержит ссылку на регламент Y. 
		/// В этом случае, необходимо сохранить регламент X и регламент Y так, чтобы пути всех элементов обоих регламентов
		/// были одинаковыми, иначе будет не возможно найти ссылки.
		/// </param>
		/// <returns>Логический путь для текущего <see cref="MetadataElement"/>.</returns>
		public string GetFullPath(bool useRootDomainItem = true)
		{
			var sb = new StringBuilder(1024);
			// Prefix throws if no DomainItemDescriptor is reachable (see the properties). Here the
			// root is not skipped.
			sb.Append(useRootDomainItem ? this.RootDomainItemDescriptor.DomainGroupDescriptor.Path : this.DomainItemDescriptor.DomainGroupDescriptor.Path);
			sb.Append('/');
			foreach (var element in this.GetScanScope(ScanScope.InCurrent | ScanScope.InAscendant).Reverse())
			{
				if (element.IsInvisibleInPath)
				{
					continue;
				}
				sb.Append(element.Name);
				sb.Append('/');
			}

			// sb is never empty here because of the leading '/'. The trim always removes the last
			// separator.
			if (sb.Length > 0)
			{
				sb.Length = (sb.Length - 1);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Области для BFS-поиска элементов метаданных.
		/// </summary>
		[Flags]
		public enum ScanScope
		{
			/// <summary>
			/// Текущий уровень.
			/// </summary>
			InCurrent = 1,
			/// <summary>
			/// Родительский уровень.
			/// </summary>
			InParent = 2,
			/// <summary>
			/// Все родительские уровни.
			/// </summary>
			InAscendant = 4,
			/// <summary>
			/// Все дочерние уровни.
			/// </summary>
			InChilds = 8,
			/// <summary>
			/// Все дочерние уровни текущего дочернего уровня.
			/// </summary>
			InDescendant = 16,
			/// <summary>
			/// Корневой уровень иерархии.
			/// </summary>
			InRoot = 32,
		}

		static readonly MetadataElement[] EmptyArray = new MetadataElement[] { };

		/// <summary>
		/// Формирует исключение из списка регламентных исключений.
		/// </summary>
		/// <param name="exList">Список регламентных исключений.</param>
		/// <returns>Единственное исключение, <see cref="AggregateException"/> для нескольких исключений или <c>null</c>.</returns>
		protected static Exception MakeExceptionFromList(List<RegulationValidationException> exList)
		{
			// Returns null for an empty list, which is the result Validate(out) treats as success.
			if (exList.Count == 1)
			{
				return exList[0];
			}
			if (exList.Count > 1)
			{
				return new AggregateException(exList);
			}
			return null;
		}

		void ValidateTree(List<RegulationValidationException> exList)
		{
			this.Validate(exList);
			foreach (var child in this.children)
			{
				child.ValidateTree(exList);
			}
		}

		/// <summary>
		/// Выполняет проверки текущего <see cref="MetadataElement"/> и всех его дочерних элементов.
		/// </summary>
		/// <param name="exList">Список регламентных исключений, в который будут добавлены найденные исключения во время валидации.</param>
		protected virtual void Validate(List<RegulationValidationException> exList)
		{
			if (string.IsNullOrWhiteSpace(this.Name))
			{
				exList.Add(new RegulationValidationException(this, "Недопустимое имя элемента метаданных. Имя элемента не должно быть null или состоять из пробелов."));
			}
			// Adds one error per distinct invalid file-name character found in the name. A null
			// name counts as empty here.
			exList.AddRange(Path.GetInvalidFileNameChars().Where(c => (this.Name ?? string.Empty).Contains(c)).Select(c => new RegulationValidationException(this, string.Format("Недопустимый символ: [{0}] в имени: [{1}] элемента метаданных.", c, this.Name))));

			//выполняем проверку уникальности имени данного дочернего элемента относительно его владельца.
			//в качестве возвращаемого значения выбираем все ненужные, т. к. операция уникальности не детерминирована.
			var namingCollisions = this.children.GroupBy(e => e.Name, StringComparer.OrdinalIgnoreCase).Where(g => g.Skip(1).Any()).SelectMany(g => g);
			exList.AddRange(namingCollisions.Select(duplicatingChild => new RegulationValidationException(duplicatingChild, "Имя элемента не является уникальным.")));
		}

		/// <summary>
		/// Валидирует текущий элемент регламента и все вложенные в него элементы.
		/// Если найдено ровно одно исключение, то оно возвращается через out-параметр.
		/// Если найдено более одного исключения, то все они возвращаются в <see cref="AggregateException"/>.
		/// Если исключения не найдены, то out-параметр устанавливается в значение null.</summary>
		/// <param name="ex">Найденное исключение или <c>null</c>.</param>
		/// <param name="validateChilds">Проверять ли все дочерние элементы текущего элемента регламента.</param>
		/// <returns>Возвращает true, если при валидации не было обнаружено исключений</returns>
		public bool Validate(out Exception ex, bool validateChilds = true)
		{
			var exList = new List<RegulationValidationException>();

			if (validateChilds)
			{
				ValidateTree(exList);
			}
			else
			{
				Validate(exList);
			}

			ex = MakeExceptionFromList(exList);

			return ex == null;
		}

		/// <summary>
		/// Определяет, стоит ли сериализовать значение данного свойства.
		/// </summary>
		/// <param name="propertyName">Имя свойства объекта-владельца.</param>
		/// <param name="propertyValue">Значение свойства объекта-владельца.</param>
		/// <returns>Возвращает <c>true</c>, если значение свойства объекта-владельца следует сериализовать.</returns>
		protected virtual bool ShouldSerializeProperty(string propertyName, object propertyValue)
		{
			// Empty Description and a false IsDisabled are omitted from serialization. IsDisabled
			// must hold a bool or the cast throws.
			if (propertyName == "Description")
			{
				return !String.IsNullOrWhiteSpace(propertyValue as String);
			}
			if (propertyName == "IsDisabled")
			{
				return (bool)propertyValue;
			}
			return true;
		}

		internal void ClearParent()
		{
			this.Parent = null;
		}

		internal virtual void Merge(MetadataElement element)
		{
			// Existing policies and children win. Only missing ones are taken from element.
			MergePolicies(element.InternalPolicies);
			MergeChildren(element.Children);
		}

		/// <summary>
		/// Выполняет слияние под предком метаданных двух объектов <see cref="RegulationElement"/> и возвращает слитый список метаданных. 
		/// </summary>
		/// <param name="ancestorProperties">Метаданные предка.</param>
		/// <param name="mergeProperties">Метаданные потомка.</param>
		/// <exception cref="ArgumentNullException">Аргументы <paramref name="ancestorProperties"/> и <paramref name="mergeProperties"/> не должны быть <c>null</c>.</exception>
		protected static void MergeRegulationProperties(RegulationPropertyMetadataCollection ancestorProperties, RegulationPropertyMetadataCollection mergeProperties)
		{
			if (ancestorProperties == null)
			{
				throw new ArgumentNullException("ancestorProperties");
			}

			if (mergeProperties == null)
			{
				throw new ArgumentNullException("mergeProperties");
			}

			foreach (var item in mergeProperties)
			{
				if (ancestorProperties.InternalDictionary.ContainsKey(item.Name))
				{
					continue;
				}

				ancestorProperties.Add(item);
			}

		}

		/// <summary>
		/// Выполняет слияние под предком словаря политик <see cref="PolicyCollection"/>. 
		/// </summary>
		/// <param name="policiesToMerge">Коллекция политик, которую необходимо добавить к метадате предка.</param>
		/// <exception cref="ArgumentNullException">Аргумент <paramref name="policiesToMerge"/> не должен быть <c>null</c>.</exception>
		protected void MergePolicies(PolicyCollection policiesToMerge)
		{
			if (policiesToMerge == null)
			{
				throw new ArgumentNullException("policiesToMerge");
			}

			foreach (var policyPair in policiesToMerge.InternalDictionary)
			{
				if (this.Policies.ContainsKey(policyPair.Key))
				{
					continue;
				}

				this.InternalPolicies.Add(policyPair.Value);
			}
		}

		/// <summary>
		/// Выполняет слияние под предком коллекций <see cref="MetadataElement"/>. 
		/// </summary>
		/// <param name="childrenToMerge">Дети, которые необходимро добавить к метадате предка.</param>
		protected void MergeChildren(IEnumerable<MetadataElement> childrenToMerge)
		{
			foreach (var child in childrenToMerge)
			{
				// Children are matched by Id, not Name. A child found with no match is moved under
				// this; ClearParent is required first because Add rejects owned elements.
				var sameChildInAncestor = this.InternalChildren.FirstOrDefault(c => c.Id.Equals(child.Id));

				if (sameChildInAncestor == null)
				{
					child.ClearParent();
					this.Add(child);
				}
				else
				{
					sameChildInAncestor.Merge(child);
				}
			}
		}

		static object GetSerializationValue(object runtimeValue)
		{
			// Version is stored as a VersionString, and GetRuntimeValue reverses this. Metadata
			// collections are cloned both ways so that the stored and live objects are not shared.
			var versionProperty = runtimeValue as Version;
			if (versionProperty != null)
			{
				return new VersionString(versionProperty);
			}
			var metadataCollection = runtimeValue as RegulationPropertyMetadataCollection;
			if (metadataCollection != null)
			{
				return metadataCollection.MakeClone();
			}
			return runtimeValue;
		}

		static object GetRuntimeValue(object serializationValue)
		{
			var versionStringProperty = serializationValue as VersionString;
			if (versionStringProperty != null)
			{
				return versionStringProperty.Value;
			}
			var metadataCollection = serializationValue as RegulationPropertyMetadataCollection;
			if (metadataCollection != null)
			{
				return metadataCollection.MakeClone();
			}
			return serializationValue;
		}

		/// <summary>
		/// Возвращает сериализационное представление текущего элемента метаданных.
		/// </summary>
		/// <returns>Сериализационное представление текущего элемента метаданных.</returns>
		public Element GetSerializationElement()
		{
			// Children and properties are ordered by name, so the same tree serializes in a stable
			// order. Duplicate property names or child ids would throw in ToDictionary.
			var result = ElementHelper.PrepareForSerialization(new Element(this, children.OrderBy(c => c.Name ?? String.Empty).ToDictionary(c => c.Id, c => c.GetSerializationElement()))
				{
					Type = GetType().ToString(),
					Properties = Properties.Values.Where(p => ShouldSerializeProperty(p.Name, p.Value)).OrderBy(p => p.Name ?? String.Empty).ToDictionary(p => p.Name, p => GetSerializationValue(p.Value)),
					Policies = new LorreNor.ProcessFlow.Serialization.PolicyCollection(InternalPolicies.OrderBy(p => p.Name ?? String.Empty))
				});

			// With false, a null result means no ModelVersion is in the branch, so no version info
			// is written.
			var modelVersion = GetLastAscendantOf<ModelVersion>(false);

			if (modelVersion != null)
			{
				VerInfo.SetFrom(result, modelVersion.Id.ToString());
			}

			return result;
		}

		/// <summary>
		/// Заполняет текущий элемент данными из сериализационного представления.
		/// </summary>
		/// <param name="element">Объект, из которого необходимо получить данные.</param>
		/// <exception cref="ArgumentNullException">Сериализационный элемент <paramref name="element"/> не должен быть равен <c>null</c>.</exception>
		/// <exception cref="InvalidOperationException">Имя типа, извлечённое из сериализованного объекта <paramref name="element"/> не совпадает с именем данного типа, <br/>или для объекта были созданы свойства экземпляра.</exception>
		public void ImposeFromSerializationElement(Element element)
		{
			if (element == null)
			{
				throw new ArgumentNullException("element");
			}
			element = ElementHelper.GetSafeElement(element);
			if (GetType().ToString() != element.Type)
			{
				throw new InvalidOperationException(string.Format("Невозможно заполнить свойства элемента с типом [{0}] из сериализационного элемента для типа [{1}].", GetType(), element.Type));
			}
			// The guard prevents orphaned lazies: a created Name or Description property would be
			// cleared below, leaving the cache pointing at a stale object.
			if (this.nameProperty.IsValueCreated || this.descriptionProperty.IsValueCreated)
			{
				throw new InvalidOperationException(string.Format("Невозможно заполнить свойства элемента с типом [{0}] из сериализационного элемента, поскольку свойства объекта уже созданы.", this.GetType()));
			}

			// Properties, children and policies are replaced, not merged. Old children keep their
			// Parent.
			InternalProperties.Clear();
			foreach (var property in element.Properties)
			{
				InternalProperties.Add(new Property { Name = property.Key, Value = GetRuntimeValue(property.Value) });
			}

			children.Clear();
			foreach (var child in element)
			{
				var childObj = (MetadataElement)child.Value.DeserializeTarget();
				// Ids come from the dictionary keys. The setter throws if a key is Guid.Empty.
				childObj.Id = child.Key;
				childObj.Parent = this;
				this.children.Add(childObj);
			}

			InternalPolicies.Clear();
			foreach (var policy in element.Policies)
			{
				// PolicyCollection keys on the runtime type, so two policies of the same type
				// throw on Add.
				InternalPolicies.Add((Policy)policy);
			}
		}
	}
}
