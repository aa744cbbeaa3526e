/*
 * Models a tree of metadata elements, each with a parent link, ordered children, a property
 * collection keyed by name and a policy collection keyed by policy type. Name, Description and
 * IsDisabled live as entries in the property collection and are reached through lazy factories,
 * which are rebuilt in the constructor and after binary deserialization. GetScanScope walks the
 * current element, its children or descendants, and its ancestors or root according to flags, and
 * the typed lookups, descriptor properties and path builders are built on it.
 * GetSerializationElement turns the tree into Element objects, and ImposeFromSerializationElement
 * refills an element from one; it must run before Name or Description are first read. Validation
 * collects MetadataValidationException instances in a list and folds them into one exception or an
 * AggregateException.
 */
namespace LorreNor.ProcessFlow
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Runtime.Serialization;
    using System.Text;
    using Helpers;
    using Serialization;

    #region Aux

    /// <summary>
    /// Validation error tied to one element, keeping that element's Id so the failing node can be
    /// found in the tree.
    /// </summary>
    [Serializable]
    public class MetadataValidationException : Exception
    {
        public MetadataValidationException(MetadataElement element)
            : this(element, "Ошибка проверки элемента.")
        {
        }

        public MetadataValidationException(MetadataElement element, string message)
            : this(element, message, null)
        {
        }

        /// <summary>
        /// The message embeds the element's type name, Name and Id, so element must not be null;
        /// reading Name here also creates the Name property if it was absent.
        /// </summary>
        public MetadataValidationException(MetadataElement element, string message, Exception inner)
            : base(string.Format("{0}: {1} [{2}]. Ошибка: {3}", element.GetType().Name, element.Name, element.Id, message), inner)
        {
            ElementId = element.Id;
        }

        protected MetadataValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public Guid ElementId { get; private set; }
    }

    #endregion

    /// <summary>
    /// Базовый класс для элементов мета-данных.
    /// </summary>
    /// <remarks>
    /// Наследники обязаны быть отмеченны атрибутом [Serializable].
    /// Все члены класса (непримитивные типы) должны также быть отмечены атрибутом [Serializable].
    /// </remarks>
    [Serializable]
    [DebuggerDisplay("{GetType().Name}: {Name},{Id}")]
    public abstract class MetadataElement : ISupportsSerialization
    {
        #region Fields

        /// <summary>
        /// These lazies are not serialized, so they are null after binary deserialization until
        /// OnDeserialized recreates them through UpdatePropertiesCache.
        /// </summary>
        [NonSerialized]
        private Lazy<Property> nameProperty;
        [NonSerialized]
        private Lazy<Property> descriptionProperty;
        [NonSerialized]
        private Lazy<Property> isDisabledProperty;

        /// <summary>
        /// Elements with this flag set are left out of the strings built by GetPath and
        /// GetFullPath, though they still count as tree levels.
        /// </summary>
        protected bool IsInvisibleInPath;

        private static readonly MetadataElementNameEqualityComparer NameEqualityComparer = new MetadataElementNameEqualityComparer();
        /// <summary>
        /// Shared empty result that GetElements returns when nothing matches.
        /// </summary>
        private static readonly MetadataElement[] EmptyArray = new MetadataElement[0];

        private readonly List<MetadataElement> children = new List<MetadataElement>();
        private Guid id = Guid.Empty;
        private readonly Lazy<PropertyCollection> properties = new Lazy<PropertyCollection>();
        private readonly Lazy<PolicyCollection> policies = new Lazy<PolicyCollection>();

        #endregion

        #region Constructor

        protected MetadataElement()
        {
            id = Guid.NewGuid();
            // UpdatePropertiesCacheOverride is virtual, so a derived override runs here before the
            // derived constructor body has executed.
            UpdatePropertiesCache();
        }

        #endregion

        #region Properties

        public Guid Id
        {
            get { return id; }
            // Set by ImposeFromSerializationElement to restore a child's identity from the
            // serialized dictionary key.
            internal set
            {
                if (value == Guid.Empty)
                    throw new ArgumentException(string.Format("Идентификатор [{0}] не допустим.", Guid.Empty));

                id = value;
            }
        }

        public string Name
        {
            // The first read forces the lazy factory, which adds a "Name" property with an empty
            // string if none exists yet, so a getter can change Properties.
            get { return GetPropertyValue<string>(nameProperty); }
            internal set { SetPropertyValue(nameProperty, value); }
        }

        public string Description
        {
            get { return GetPropertyValue<string>(descriptionProperty); }
            internal set { SetPropertyValue(descriptionProperty, value); }
        }

        public bool IsDisabled
        {
            // After a load that dropped IsDisabled because it was false, the factory recreates it
            // with false, so this read still yields false.
            get { return GetPropertyValue<bool>(isDisabledProperty); }
            internal set { SetPropertyValue(isDisabledProperty, value); }
        }

        public MetadataElement Parent { get; private set; }

        public Guid ParentId
        {
            // Guid.Empty for a root or for an element not yet added to a parent.
            get { return Parent != null ? Parent.Id : Guid.Empty; }
        }

        /// <remarks>
        /// Конечному пользователю доступны только для чтения.
        /// </remarks>
        public IDictionary<Type, Policy> Policies { get { return policies.Value.InternalDictionary; } }

        /// <remarks>
        /// Конечному пользователю доступены только для чтения.
        /// </remarks>
        public IDictionary<string, Property> Properties { get { return properties.Value.InternalDictionary; } }

        public IEnumerable<MetadataElement> Children { get { return new ReadOnlyList<MetadataElement>(children); } }

        /// <remarks>Иерархия предков, от первого к корневому.</remarks>
        public IList<MetadataElement> Ascendants
        {
            // Nearest parent first, root last; this element is not included.
            get { return GetScanScope(ScanScope.InAscendant).ToList(); }
        }

        public IList<MetadataElement> Descendants
        {
            // Depth-first pre-order: each child comes right before its own descendants.
            get { return GetScanScope(ScanScope.InDescendant).ToList(); }
        }

        internal PropertyCollection InternalProperties
        {
            get { return properties.Value; }
        }

        internal PolicyCollection InternalPolicies
        {
            get { return policies.Value; }
        }

        internal List<MetadataElement> InternalChildren
        {
            get { return children; }
        }

        public DomainItemDescriptor DomainItemDescriptor
        {
            get
            {
                // Looks at the children of this element, then at the children of each ancestor,
                // nearest first; First throws InvalidOperationException when no
                // DomainItemDescriptor is found.
                return GetTypedChilds<DomainItemDescriptor>(ScanScope.InCurrent | ScanScope.InAscendant)
                    .First();
            }
        }

        public DomainItemDescriptor RootDomainItemDescriptor
        {
            get
            {
                // InRoot yields only the topmost element, so only the root's direct children are
                // searched.
                return GetTypedChilds<DomainItemDescriptor>(ScanScope.InRoot).First();
            }
        }

        #endregion

        #region Factories

        /// <summary>
        /// If a property with this name already exists it is reused and the value argument is
        /// ignored; only a newly created property gets value.
        /// </summary>
        protected Property PropertyFactory<TProperty>(string name, TProperty value)
        {
            Property property;
            if (properties.Value.TryGet(name, out property))
            {
                // A stored null becomes default(TProperty): it stays null for string but becomes
                // false for bool, so the casts in GetPropertyValue do not fail on unboxing.
                if (property.Value == null)
                {
                    property.Value = default(TProperty);
                }

                // A stored value of a different type is rejected instead of being silently
                // replaced, for example an int already held under "Name".
                if (property.Value != null && !(property.Value is TProperty))
                    throw new InvalidOperationException(string.Format("Не удалось создать свойство [{0}] с типом [{1}]: свойство создано и имеет тип [{2}].", name, typeof(TProperty), property.Value.GetType()));

                return property;
            }

            property = PropertyHelper.CreateProperty(name, value);
            properties.Value.Add(property);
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

        private Property IsDisabledFactory()
        {
            return PropertyFactory("IsDisabled", false);
        }

        /// <summary>
        /// The lazies look up their property only on first access, so property values loaded after
        /// this call are still found.
        /// </summary>
        internal void UpdatePropertiesCache()
        {
            nameProperty = new Lazy<Property>(NameFactory);
            descriptionProperty = new Lazy<Property>(DescriptionFactory);
            isDisabledProperty = new Lazy<Property>(IsDisabledFactory);

            // Hook where derived classes rebuild their own cached property lazies; it is called
            // from both the constructor and OnDeserialized.
            UpdatePropertiesCacheOverride();
        }

        protected virtual void UpdatePropertiesCacheOverride()
        {

        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Must come before OnDeserializedOverride so that overrides can already read Name,
            // Description and IsDisabled.
            UpdatePropertiesCache();
            OnDeserializedOverride(context);
        }

        protected virtual void OnDeserializedOverride(StreamingContext context)
        {

        }

        protected static TProperty GetPropertyValue<TProperty>(Lazy<Property> property)
        {
            // Direct cast: a stored value of another type throws InvalidCastException.
            return (TProperty)property.Value.Value;
        }

        protected static void SetPropertyValue(Lazy<Property> property, object value)
        {
            property.Value.Value = value;
        }

        #endregion

        #region Tree control
        /// <remarks>Подразумевается, что родителем элемента может быть только другой элемент!</remarks>
        internal virtual MetadataElement Add(MetadataElement element)
        {
            // Preconditions: element is not null and is not attached anywhere; call ClearParent
            // before moving an element under another parent.
            if (element == null) throw new ArgumentNullException("element", "element is null.");
            if (element.Parent != null) throw new InvalidOperationException();
            if (element.ParentId != Guid.Empty) throw new InvalidOperationException();

            // Appended at the end with no check on Id or Name; duplicate names are reported later
            // by Validate.
            children.Add(element);

            // ReSharper disable once UseObjectOrCollectionInitializer
            element.Parent = this;

            return element;
        }

        /// <summary>
        /// Добавляет элементы в коллекцию
        /// </summary>
        /// <remarks>Подразумевается, что родителем элемента может быть только другой элемент!</remarks>
        internal virtual void AddRange(IEnumerable<MetadataElement> elements)
        {
            if (elements == null) throw new ArgumentNullException("elements", "element is null.");

            // Taking a snapshot enumerates the input once, and all parent checks finish before
            // anything is added, so one attached element makes the whole call fail without
            // changes.
            var elem = new List<MetadataElement>(elements);

            foreach (MetadataElement element in elem)
            {
                // ReSharper disable once UseMethodAny.2
                if (element.Parent != null) throw new InvalidOperationException();
                // ReSharper disable once UseMethodAny.1
                if (element.ParentId != Guid.Empty) throw new InvalidOperationException();
            }

            children.AddRange(elem);

            foreach (MetadataElement element in elem)
            {
                element.Parent = this;
            }
        }

        /// <summary>
        /// Сбрасывает ссылку на родительский элемент.
        /// </summary>
        /// <remarks>
        /// Не вызывать для корневого элемента.
        /// </remarks>
        internal void ClearParent()
        {
            // Only drops the back link; the former parent's children list still holds this
            // element.
            Parent = null;
        }

        #endregion

        #region Serialization & validation


        /// <summary>
        /// Properties are not merged: this element keeps its own values and takes only policies and
        /// children from element.
        /// </summary>
        internal virtual void Merge(MetadataElement element)
        {
            MergePolicies(element.InternalPolicies);
            MergeChildren(element.Children);
        }


        /// <summary>
        /// Метод объединяет политики того же типа.
        /// Если в obj записано 2 политики одного и того же типа, они затирают друг-друга
        /// </summary>
        /// <param name="policiesToMerge"></param>
        protected void MergePolicies(PolicyCollection policiesToMerge)
        {
            if (policiesToMerge == null) throw new ArgumentNullException("policiesToMerge");

            foreach (var pair in policiesToMerge.InternalDictionary)
            {
                // Если такая политика уже есть, то пропускаем её, иначе определяем её
                if (Policies.ContainsKey(pair.Key)) continue;
                InternalPolicies.Add(pair.Value);
            }
        }

        protected void MergeChildren(IEnumerable<MetadataElement> childrenToMerge)
        {
            foreach (var child in childrenToMerge)
            {
                // Children are matched by Id, not by Name; matched pairs are merged recursively.
                MetadataElement internalChildren = InternalChildren.FirstOrDefault(c => c.Id.Equals(child.Id));
                if (internalChildren == null)
                {
                    // The incoming child is detached so Add's parent check passes; the source
                    // element's list is left as it was, so both elements then list the same
                    // instance.
                    child.ClearParent();
                    Add(child);
                }
                else
                {
                    internalChildren.Merge(child);
                }
            }
        }

        protected void SetSingleTypedChild<TChild>(TChild child) where TChild : MetadataElement
        {
            if (child == null) throw new ArgumentNullException("child");
            // The replaced child loses its Parent, and the new child's Parent is set to this element.
            var existingChild = (TChild)children.FirstOrDefault(c => c is TChild);

            if (existingChild != null)
            {
                children.Remove(existingChild);
                existingChild.ClearParent();
            }
            children.Add(child);
            child.Parent = this;
        }

        protected TChild GetSingleTypedChild<TChild>() where TChild : MetadataElement
        {
            // SingleOrDefault throws if more than one TChild child exists, which can happen when
            // children were added through Add.
            return (TChild)children.SingleOrDefault(c => c is TChild);
        }

        protected TChild GetOrCreateSingleTypedChild<TChild>(Func<TChild> factory) where TChild : MetadataElement
        {
            TChild child = GetSingleTypedChild<TChild>();
            if (child != null)
                return child;

            // The factory is only checked and called when the child is missing, so null is
            // accepted when the child already exists.
            if (factory == null) throw new ArgumentNullException("factory");

            child = factory();
            children.Add(child);
            child.Parent = this;
            return child;
        }

        /// <summary>
        /// Flags combine; GetScanScope yields in the order current, children or descendants,
        /// parent, ascendants, root.
        /// </summary>
        [Flags]
        public enum ScanScope
        {
            InCurrent = 1,
            InParent = 2,
            InAscendant = 4,
            InChilds = 8,
            InDescendant = 16,
            InRoot = 32,
        }

        /// <remarks>
        /// Порядок выдачи: InCurrent, InDescendant, InAscendant.
        /// </remarks>
        private IEnumerable<MetadataElement> GetScanScope(ScanScope scanScope)
        {
            if ((scanScope & ScanScope.InCurrent) == ScanScope.InCurrent)
                yield return this;

            // InChilds alone yields only direct children; InDescendant also recurses into each
            // child right after yielding it.
            if ((scanScope & ScanScope.InChilds) == ScanScope.InChilds ||
                (scanScope & ScanScope.InDescendant) == ScanScope.InDescendant)
            {

                foreach (MetadataElement item in children)
                {
                    yield return item;

                    if ((scanScope & ScanScope.InDescendant) == ScanScope.InDescendant)
                    {
                        foreach (var chItem in item.GetScanScope(ScanScope.InDescendant))
                        {
                            yield return chItem;
                        }
                    }
                }
            }

            // Tracks how far the walk has climbed, so that InAscendant continues from the parent
            // already yielded by InParent rather than yielding it twice.
            MetadataElement root = this;

            if ((scanScope & ScanScope.InParent) == ScanScope.InParent)
            {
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

            if ((scanScope & ScanScope.InRoot) == ScanScope.InRoot)
            {
                // The ascendant walk has already yielded the root, unless this element is itself
                // the root, in which case InRoot adds nothing.
                if ((scanScope & ScanScope.InAscendant) == ScanScope.InAscendant) yield break;
                // The parent just yielded was the root; this test also stops an element with no
                // parent from yielding itself.
                if ((scanScope & ScanScope.InParent) == ScanScope.InParent && root.Parent == null) yield break;

                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                // For a root element with InRoot alone, the element yields itself.
                yield return root;
            }
        }

        /// <summary>
        /// Returns the matching children of each scope element, not the scope elements themselves;
        /// the query is deferred until enumerated.
        /// </summary>
        public IEnumerable<TType> GetTypedChilds<TType>(ScanScope scanScope)
        {
            return
                from level in GetScanScope(scanScope)
                from i in level.children
                where i is TType
                select (TType)(object)i;
        }

        public IEnumerable<TType> GetTypedChilds<TType>(ScanScope scanScope, Func<TType, bool> predicate)
        {
            return
                from level in GetScanScope(scanScope)
                from i in level.children
                where i is TType && predicate((TType)(object)i)
                select (TType)(object)i;
        }

        /// <summary>
        /// Keeps overwriting the result while climbing, so the match nearest the root wins: for
        /// root(A) → x(A) → this, root is returned; this element also counts.
        /// </summary>
        public TAscendant GetLastAscendantOf<TAscendant>(bool throwOnNotFound = true) where TAscendant : MetadataElement
        {
            MetadataElement root = this;

            TAscendant result = null;

            if (this is TAscendant)
                result = (TAscendant)this;

            while (root.Parent != null)
            {
                if (root.Parent is TAscendant)
                    result = (TAscendant)root.Parent;
                root = root.Parent;
            }

            if (result == null && throwOnNotFound)
                throw new InvalidOperationException(string.Format("Искомый элемент типа [{0}] не найден в дереве элементов.", typeof(TAscendant)));

            return result;
        }

        public MetadataElement GetRoot()
        {
            MetadataElement parent = this;

            while (parent.Parent != null)
            {
                parent = parent.Parent;
            }

            return parent;
        }

        public IEnumerable<MetadataElement> GetElements(string path)
        {
            // Paths are relative to this element: "a/b" means child "a", then its child "b".
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("path is null or empty.", "path");
            if (path[0] == '/') throw new ArgumentException("Путь при поиске элемента не может начинаться со '/'.", "path");
            return GetElements(path, 0);
        }

        private IEnumerable<MetadataElement> GetElements(string path, int position)
        {
            if (string.IsNullOrEmpty(path)) return EmptyArray;
            // A path ending in '/' such as "a/" leaves position at the end and yields nothing.
            if (!(position < path.Length)) return EmptyArray;

            int pos = path.IndexOf('/', position);

            if (pos < 0)
            {
                string pn = path.Substring(position);
                // The last segment returns every child with that exact, case-sensitive name.
                return children.Where(i => i.Name == pn).ToList();
            }

            string pathName = path.Substring(position, pos - position);
            position = pos + 1;

            // Only the first child whose name matches an inner segment is searched further;
            // same-named siblings after it are never searched.
            foreach (MetadataElement element in children.Where(i => i.Name == pathName))
            {
                return element.GetElements(path, position);
            }

            return EmptyArray;
        }
        #endregion

        #region Utils

        public string GetPath(bool skipRoot = true, bool skipSelf = false)
        {
            var sb = new StringBuilder(1024);

            //Внутри sb контекстная папка и имя каждого элемента разделяется '/' 
            foreach (MetadataElement current in GetScanScope((skipSelf ? ScanScope.InAscendant : ScanScope.InCurrent | ScanScope.InAscendant)).Reverse())
            {
                if (current.IsInvisibleInPath)
                {
                    continue;
                }

                // Skips the first visible element, which is the root only when the root is
                // visible; for root R → A → B this gives "A/B", and "A" with skipSelf.
                if (skipRoot)
                {
                    skipRoot = false;
                    continue;
                }

                sb.Append(current.Name);
                sb.Append('/');
            }

            // Removes the trailing separator; an empty result stays empty.
            if (sb.Length > 0) sb.Length = sb.Length - 1;

            return sb.ToString();
        }

        public string GetFullPath(bool useRootDomainItem = true)
        {
            var sb = new StringBuilder(1024);

            // The prefix comes from the root's DomainItemDescriptor or the nearest one; either
            // lookup throws if none exists.
            sb.Append(useRootDomainItem ? RootDomainItemDescriptor.DomainGroupDescriptor.Path : DomainItemDescriptor.DomainGroupDescriptor.Path);

            sb.Append('/');
            // Unlike GetPath, the root's name is included here when it is visible.
            foreach (MetadataElement current in GetScanScope(ScanScope.InCurrent | ScanScope.InAscendant).Reverse())
            {
                if (current.IsInvisibleInPath)
                {
                    continue;
                }

                sb.Append(current.Name);
                sb.Append('/');
            }

            if (sb.Length > 0) sb.Length = sb.Length - 1;

            return sb.ToString();
        }

        public string GetLogicalCatalogPath()
        {
            // No separator is inserted; the full path is appended directly after the prefix.
            return "logicalcatalog" + GetFullPath();
        }


        #endregion

        #region Validation
        /// <summary>
        /// null for no errors, the single exception itself for one, otherwise an AggregateException
        /// over all of them.
        /// </summary>
        protected static Exception MakeExceptionFromList(List<MetadataValidationException> exList)
        {
            if (exList.Count == 1)
                return exList[0];

            if (exList.Count > 1)
                return new AggregateException(exList);

            return null;
        }

        /// <summary>
        /// Pre-order recursion, one stack frame per tree level.
        /// </summary>
        private void ValidateTree(List<MetadataValidationException> exList)
        {
            Validate(exList);

            foreach (var child in children)
                child.ValidateTree(exList);
        }

        protected virtual void Validate(List<MetadataValidationException> exList)
        {
            #region Validate Name

            if (string.IsNullOrWhiteSpace(Name))
                exList.Add(new MetadataValidationException(this, "Недопустимое имя элемента метаданных. Имя элемента не должно быть null или состоять из пробелов."));

            // Adds one error per invalid character found; the set depends on the platform but
            // includes '/', which GetElements uses as its separator.
            exList.AddRange(Path.GetInvalidFileNameChars()
                .Where(c => Name != null && Name.Contains(c))
                .Select(c => new MetadataValidationException(this, string.Format("Недопустимый символ: [{0}] в имени: [{1}] элемента метаданных.", c, Name))));

            #endregion

            // Names are compared case-insensitively: children "A", "a" and "b" give two errors,
            // each reported against the duplicate child and not against this element.
            var xs = children
                .GroupBy(elem => elem.Name, StringComparer.OrdinalIgnoreCase)
                .Where(nameGroups => nameGroups.Skip(1).Any())
                .SelectMany(nameGroups => nameGroups);


            exList.AddRange(xs.Select(
                duplicatingChild => new MetadataValidationException(duplicatingChild, "Имя элемента не является уникальным.")));

            // Policies that OperationModelHelper.IsValidFor rejects for this element are reported
            // by name.
            exList.AddRange(Policies.Values.Where(p => !OperationModelHelper.IsValidFor(p, this))
                .Select(p => new MetadataValidationException(this, string.Format("Политика [{0}] недопустима для данного элемента.", p.Name))));

            // Each policy then adds its own errors to the same list.
            foreach (var policy in policies.Value)
            {
                policy.Validate(this, exList);
            }
        }

        /// <summary>
        /// Высоко-вложенные выражения могут хорошо взрывать стек.
        /// Метод был сделан не-виртуальным. Для расширения - написать Validate(List(Exception)) и вызвать в переопределенном методе как base.Validate(exList).
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public bool Validate(out Exception ex, bool validateChilds = true)
        {
            // Returns true and sets ex to null when no errors were found; otherwise ex is built by
            // MakeExceptionFromList.
            var exList = new List<MetadataValidationException>();

            if (validateChilds)
                ValidateTree(exList);
            else
                Validate(exList);

            ex = MakeExceptionFromList(exList);
            return ex == null;
        }
        #endregion

        protected virtual bool ShouldSerializeProperty(string propertyName, object propertyValue)
        {
            switch (propertyName)
            {
                // Атрибут description удаляется. Можно подключить атрибут в декларируемых свойствах и проверить IsNullOrWhiteSpace(), чтобы избежать строк пробелов и null.
                case "Description":
                    // Missing, blank or non-string descriptions are left out; the Description
                    // factory recreates an empty one on load.
                    return !string.IsNullOrWhiteSpace(propertyValue as string);
                // Атрибут IsDisabled удаляется, если он равен false.
                case "IsDisabled":
                    // The cast assumes IsDisabled holds a bool; a false value is omitted.
                    return (bool)propertyValue;
                default:
                    return true;
            }
        }

        public bool TryGetPolicy<TPolicy>(out TPolicy policy) where TPolicy : Policy
        {
            Policy result;
            // The lookup uses the exact key typeof(TPolicy), so asking by a base type does not
            // find a policy stored under a derived type.
            if (!policies.Value.InternalDictionary.TryGetValue(typeof(TPolicy), out result))
            {
                policy = null;
                return false;
            }
            policy = (TPolicy)result;
            // A stored null entry also reports false.
            return policy != null;
        }

        private static object GetSerializationValue(object runtimeValue)
        {
            // Преобразовать версию в объект класса serialization, который будет поддерживать все поля в специфическом для сериализации виде.
            var version = runtimeValue as Version;
            // Version values are wrapped in VersionString for serialization; GetRuntimeValue
            // unwraps them on load, and other values pass through unchanged.
            return version == null
                ? runtimeValue
                : new VersionString(version);
        }

        private static object GetRuntimeValue(object serializationValue)
        {
            // Преобразовать представление для сериализации в фактическую версию.
            var verH = serializationValue as VersionString;
            return verH == null
                ? serializationValue
                : verH.Value;
        }

        public Element GetSerializationElement()
        {
            // Children are ordered by Name (null counted as empty) and keyed by Id, recursively;
            // ToDictionary throws on duplicate child Ids or property names.
            Element result = ElementHelper.PrepareForSerialization(new Element(this, children.OrderBy(c => c.Name ?? string.Empty).ToDictionary(
                    c => c.Id,
                    // ReSharper disable once ConvertClosureToMethodGroup
                    c => c.GetSerializationElement()))
            {
                Type = GetType().ToString(),
                Properties = Properties.Values
                    .Where(p => ShouldSerializeProperty(p.Name, p.Value))
                    .OrderBy(p => p.Name ?? string.Empty)
                    .ToDictionary(p => p.Name, p => GetSerializationValue(p.Value)),

                Policies = new Serialization.PolicyCollection(InternalPolicies.OrderBy(p => p.Name ?? string.Empty))
            });

            // Uses the ModelVersion nearest the root, this element included, and records its Id in
            // the result.
            var verItemH =
                this.GetLastAscendantOf<ModelVersion>(false);
            if (verItemH != null)
                 VerInfo.SetFrom(result, verItemH.Id.ToString());

            return result;
        }

        public void ImposeFromSerializationElement(Element element)
        {
            if (element == null) throw new ArgumentNullException("element");

            // From here on, element refers to what ElementHelper.GetSafeElement returns.
            element = ElementHelper.GetSafeElement(element);

            // The full runtime type name must match exactly; a base or derived type is rejected.
            if (!string.Equals(GetType().ToString(), element.Type)) throw new InvalidOperationException(string.Format("Невозможно заполнить свойства элемента с типом [{0}] из сериализационного элемента для типа [{1}].", GetType(), element.Type));
            // The properties are replaced below, so Name or Description must not have been read
            // yet; their lazies would still point at the discarded Property objects.
            if (nameProperty.IsValueCreated || descriptionProperty.IsValueCreated) throw new InvalidOperationException(string.Format("Невозможно заполнить свойства элемента с типом [{0}] из сериализационного элемента, поскольку свойства объекта уже созданы.", GetType()));

            InternalProperties.Clear();
            // Values are stored as loaded, with VersionString unwrapped; properties left out by
            // ShouldSerializeProperty are recreated with defaults on first access.
            foreach (var pair in element.Properties) InternalProperties.Add(new Property { Name = pair.Key, Value = GetRuntimeValue(pair.Value) });

            children.Clear();
            foreach (var pair in element)
            {
                // Each child is created from its own Element and gets its Id from the dictionary
                // key before being attached through Add.
                var child = (MetadataElement)pair.Value.DeserializeTarget();
                child.Id = pair.Key;
                Add(child);
            }

            InternalPolicies.Clear();
            // Replaces all existing policies with the loaded ones.
            foreach (var policy in element.Policies)
                InternalPolicies.Add((Policy)policy);
        }

        #region Nested classes
        private sealed class MetadataElementNameEqualityComparer : IEqualityComparer<MetadataElement>
        {
            /// <summary>
            /// Two nulls are equal; otherwise elements are equal when their names match with
            /// case-sensitive ordinal comparison.
            /// </summary>
            public bool Equals(MetadataElement x, MetadataElement y)
            {
                bool xIsNull = x == null;
                bool yIsNull = y == null;

                if (xIsNull && yIsNull) return true;

                if (xIsNull != yIsNull) return false;

                return string.Equals(x.Name, y.Name);
            }

            public int GetHashCode(MetadataElement obj)
            {
                // Null elements and null names hash to 0, matching Equals.
                return obj == null || obj.Name == null ? 0 : obj.Name.GetHashCode();
            }
        }

        #endregion
    }
}
