using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;

using LorreNor.Shared;

namespace LorreNor.Catalog
{
	/// <summary>
	/// Задает строку адреса, в виде класса.
	/// <para>Пример использования декартового представления адресов.</para>
	/// <code>
	/// var address = new CatalogUri("mail:/42/mail.fake.local/new server");
	/// address.Schema = "imap";
	/// address.Catalog = "71";
	/// address.RemoveFinalSteps(); // remove unknow step ('new server' step)
	/// address.Steps.RemoveAt(3); // remove 'new server' step
	/// return address.MakeUriString(); // imap://71/mail.fake.local
	/// </code>
	/// <para>Пример использование структурного представления адресов.</para>
	/// <code>
	/// var address = new CatalogUri();
	/// address.Schema = "smail";
	/// address.Catalog = "catalog.local";
	/// address.Domain = "domain.local";
	/// address.Group = "users";
	/// address.Item = "user";
	/// return address.MakeUriString(); // smail://catalog.local/domain.local/users/user
	/// </code>
	/// </summary>
	/// <remarks>
	/// <para>Адреса имеют как декартово представление, так и структурное.</para>
	/// <para>Декартово представление представляет адрес в виде перечня шагов,
	/// которые необходимо пройти зо адресу: mail:/42/domain.local/group/item (6 шагов).</para>
	/// <para>Структурное представление адресов - детальное представление о том,
	/// что необходимо указать в адресе, чтобы перейти к ресурсу:
	///	mail://42/domain.local/group/item (4 типа обязательных составляющих).</para>
	/// <para>Относительные адреса (относительное представление адресов).
	/// Адреса могут не быть абсолютными, т.е. не указывать на какой-то ресурс.
	/// Но указывать на часть адреса.</para>
	/// <para>Подобное представление строк адресов называется относительным адресом.
	/// В таком случае можно указать только, например, группу и элемент:
	///	/group/item - адрес, который указывает на группу group, и элемент item
	///	внутри этой группы. Но мы не можем определить - на какой каталог будет
	///	указывать адрес, ни на какой ресурс, ни на какой домен - адрес относительный.</para>
	/// <para>Для преобразования относительного адреса в абсолютный, можно использовать
	/// метод <see cref="Merge(string)"/>. Метод <see cref="Merge(string)"/> возвращает объект, который
	/// содержит в себе агрументы базового адреса (базового объекта) и агрументы объекта,
	/// для которого был вызван данный метод.</para>
	/// <para>Допускается разделение записи свойств ресурсов через сепаратор '/'. То есть:
	///	mail:/516161/mail.fake.local - абсолютный адрес соответствующий адресу
	///	mail://516161/mail.fake.local.</para>
	/// <para>Когда задана группа, она рассматривается как "хвост". Т.е. если указать итем, но не указать
	/// группу, будет считаться, что группа указывает на итем. При чем, указанная строка будет считываться
	/// справа на леву. Таким образом, если указать itemname or groupname, то groupname будет считываться
	/// как item. Если в таком случае задать текущий домен, то в итоге получится {itemname, groupname}
	/// => {groupname/itemname}.</para>
	/// </remarks>
	[Serializable, DebuggerStepThrough, Obsolete("Данный класс устарел. Необходимо использовать CatalogAddress.")]
	public sealed class CatalogUri : ICloneable
	{
		/// <summary>
		/// Serialization surrogate for StepItem: StepItem.GetObjectData redirects to this type, and
		/// on deserialization it resolves back to a StepItem built by StepItem.Get from the stored
		/// "tag:name" string.
		/// </summary>
		[Serializable]
		private sealed class NameSerializer : IObjectReference, ISerializable
		{
			private readonly string expandedName;

			private NameSerializer(SerializationInfo info, StreamingContext context)
			{
				if (info == null)
					throw new ArgumentNullException("info");

				// Reads the same "name" key that StepItem.GetObjectData writes; the value may
				// carry a tag prefix before the last ':'.
				this.expandedName = info.GetString("name");
			}

			object IObjectReference.GetRealObject(StreamingContext context)
			{
				// Returns a fresh StepItem, not one of the static instances, so deserialized
				// Unknown or Current steps are never reference-equal to StepItem.Unknown or
				// StepItem.Current under the == operator. Only the empty step is written as "",
				// so "" comes back as an empty step, not as Get's "<unknown>".
				return this.expandedName.Length == 0 ? new StepItem(string.Empty) : StepItem.Get(this.expandedName);
			}

			void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
			{
				// This type only exists on the deserialization side; it is never serialized
				// itself.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Represents a item of CatalogUri address.
		/// </summary>
		[Serializable, DebuggerDisplay("{Name}({Tag})")]
		public sealed class StepItem : IEquatable<StepItem>, ISerializable
		{
			/// <summary>
			/// Represents the empty stepitem - string.Empty
			/// </summary>
			public static readonly StepItem Empty = new StepItem(string.Empty);
			/// <summary>
			/// Represents the unknown position of stepitem - "<unknown>"
			/// </summary>
			public static readonly StepItem Unknown = "<unknown>"; // do not change this or you will run into all sorts of problems with existing serialized objects
			/// <summary>
			/// Represents the relative stepitem - "<current>"
			/// </summary>
			public static readonly StepItem Current = "<current>"; // do not change this or you will run into all sorts of problems with existing serialized objects
			/// <summary>
			/// Never null: every constructor substitutes the Unknown name for null.
			/// </summary>
			private readonly string name;
			private readonly string tag;

			/// <summary>
			/// StepItem default constructor, not gived any steps - "<unknown>".
			/// </summary>
			public StepItem()
			{
				this.name = CatalogUri.StepItem.Unknown.Name;
				this.tag = null;
			}

			/// <summary>
			/// StepItem constructior with name, gived some step - name.
			/// </summary>
			/// <param name="name">The step without tag.</param>
			public StepItem(string name)
			{
				// A null name becomes the "<unknown>" step, so IsUnknow is true and IsEmpty is
				// false.
				this.name = name ?? CatalogUri.StepItem.Unknown.Name;
				this.tag = null;
			}

			/// <summary>
			/// StepItem constructor with name and tag.
			/// </summary>
			/// <param name="name">The step.</param>
			/// <param name="tag">A step designation, for example, a step type <b>help</b>
			/// to indicate that this step is a step to request help.</param>
			public StepItem(string name, string tag)
			{
				this.name = name ?? CatalogUri.StepItem.Unknown.Name;
				this.tag = tag;
			}

			/// <summary>
			/// Get a step name.
			/// </summary>
			public string Name
			{
				get
				{
					return this.name;
				}
			}

			/// <summary>
			/// Gets a step tag.
			/// </summary>
			public string Tag
			{
				get
				{
					return this.tag;
				}
			}

			/// <summary>
			/// Return true, if a step - undefinded.
			/// </summary>
			public bool IsUnknow
			{
				get
				{
					return this.name == CatalogUri.StepItem.Unknown.Name;
				}
			}

			/// <summary>
			/// Returns true, if a step - is relative property, for example, <b>smail://./domain/group/item</b>.
			/// </summary>
			public bool IsCurrent
			{
				get
				{
					// A literal "." counts as the current step as well as "<current>", so both
					// forms are treated as relative.
					return this.name == CatalogUri.StepItem.Current.Name || this.name == ".";
				}
			}

			/// <summary>
			/// ]Returns true, if the step - is empty.
			/// </summary>
			public bool IsEmpty
			{
				get
				{
					return string.IsNullOrEmpty(this.name);
				}
			}

			/// <summary>
			/// Returns true, if the step not empty.
			/// </summary>
			public bool IsVisible
			{
				get
				{
					return !string.IsNullOrEmpty(this.name);
				}
			}

			/// <summary>
			/// Returns true, if the step not empty and not relative.
			/// </summary>
			public bool IsAssigned
			{
				get
				{
					// Only a real, named step counts as assigned; "<unknown>", "<current>", "."
					// and "" do not.
					return !IsUnknow && !IsCurrent && !IsEmpty;
				}
			}

			bool IEquatable<StepItem>.Equals(StepItem other)
			{
				if (object.ReferenceEquals(other, null)) return false;
				if (object.ReferenceEquals(this, other)) return true;
				// Equality compares names only; the tag is ignored, so "help:x" equals "x".
				return object.Equals(other.name, this.name);
			}

			void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
			{
				if (info == null)
					throw new ArgumentNullException("info");

				// Writes "tag:name" when a tag is present, for example tag "help" and name "x"
				// give "help:x"; Get splits on the last ':' to restore it.
				info.AddValue("name", (this.tag != null ? this.tag + ":" : "") + this.name);
				// Redirects the formatter to NameSerializer, which rebuilds the step through Get.
				info.SetType(typeof(NameSerializer));
			}

			/// <summary>
			/// Returns the step name.
			/// </summary>
			/// <returns>Step name.</returns>
			public override string ToString()
			{
				return this.name;
			}

			/// <summary>
			/// Returns a step presented as a CatalogUri.StepItem class gived some step.
			/// </summary>
			/// <param name="expandedName">String representation step, must not be null.</param>
			public static StepItem Get(string expandedName)
			{
				if (expandedName == null)
					throw new ArgumentNullException("expandedName");

				// An empty string yields the "<unknown>" step, not StepItem.Empty.
				if (expandedName.Length == 0)
					return new StepItem();

				// Splits on the last ':', so for "a:b:c" the tag is "a:b" and the name is "c".
				int tagIndex = expandedName.LastIndexOf(':');
				// No colon (-1) or a leading colon (0): the whole text after it is the name and
				// the tag is empty, for example ":x" gives name "x".
				if (tagIndex <= 0)
					return new StepItem(expandedName.Substring(tagIndex + 1), string.Empty);

				// A trailing colon gives an empty name with a tag, for example "help:" gives tag
				// "help" and name "".
				if (tagIndex == expandedName.Length - 1)
					return new StepItem(string.Empty, expandedName.Substring(0, tagIndex));

				// Both parts present, for example "help:x" gives tag "help" and name "x".
				return new StepItem(expandedName.Substring(tagIndex + 1), expandedName.Substring(0, tagIndex));
			}

			/// <summary>
			/// Converts into step CatalogUri.StepItem - string type step.
			/// </summary>
			/// <param name="expandedName">Step.</param>
			/// <returns></returns>
			public static implicit operator StepItem(string expandedName)
			{
				// The static Unknown and Current fields are built through this conversion, so
				// their names come from Get.
				return expandedName == null ? null : StepItem.Get(expandedName);
			}

			/// <summary>
			/// Converts into step string type - CatalogUri.StepItem - some step.
			/// </summary>
			/// <param name="item">Step.</param>
			public static implicit operator string(StepItem item)
			{
				return item == null ? null : item.name;
			}

			/// <summary>
			/// Returns true, if currenct step equals step obj.
			/// </summary>
			/// <param name="obj">comparable step</param>
			/// <remarks>
			/// Compares names steps and returns true, if the steps is equals.
			/// </remarks>
			public override bool Equals(object obj)
			{
				if (obj == null) return false;

				if (object.ReferenceEquals(this, obj))
					return true;

				if (obj.GetType() != typeof(StepItem))
					return false;

				return ((IEquatable<StepItem>)this).Equals((StepItem)obj);
			}

			/// <summary>
			/// Returns true, if left CatalogUri.StepItem argument is the same instance as right CatalogUri.StepItem argument.
			/// </summary>
			/// <param name="left">Left step.</param>
			/// <param name="right">Right step.</param>
			public static bool operator ==(StepItem left, StepItem right)
			{
				// == compares references, unlike Equals, which compares names; two steps with the
				// same name are Equals but not ==.
				return object.ReferenceEquals(left, right);
			}

			/// <summary>
			/// Returns false, if left CatalogUri.StepItem argument is the same instance as right CatalogUri.StepItem argument.
			/// </summary>
			/// <param name="left">Left step.</param>
			/// <param name="right">Right step.</param>
			public static bool operator !=(StepItem left, StepItem right)
			{
				return !(left == right);
			}

			/// <summary>
			/// Returns numeric presentation current step - name.
			/// </summary>
			/// <returns>Numeric representation of step.</returns>
			public override int GetHashCode()
			{
				return this.name != null ? this.name.GetHashCode() : 0;
			}
		}

		/// <summary>
		/// Represents an ordered CatalogUri.StepItem. If save appending is true, then it will store only the assigned step.
		/// </summary>
		[Serializable]
		public sealed class StepList : ICloneable, IEnumerable<StepItem>
		{
			private readonly List<StepItem> steps = new List<StepItem>();

			/// <summary>
			/// Default ordered CatalogUri.StepItem constructor.
			/// </summary>
			public StepList()
			{ }

			/// <summary>
			/// Ordered CatalogUri.StepItem constructor with "items".
			/// </summary>
			/// <param name="items">Steps, the list that will be added to the constructed class.</param>
			public StepList(IEnumerable<StepItem> items)
			{
				this.steps.AddRange(items);
			}

			/// <summary>
			/// Get or set step position in a list. Return <see cref="CatalogUri.StepItem.Unknown"/> if out of range index.
			/// Set allow adding steps to the middle of the list.
			/// </summary>
			/// <param name="index">Step position in a list.</param>
			public StepItem this[int index]
			{
				get
				{
					// Reading past the end never throws; it returns the shared Unknown step. A
					// negative index is not caught here and throws from the list.
					if (index >= this.steps.Count)
						return CatalogUri.StepItem.Unknown;

					return this.steps[index];
				}
				set
				{
					// Setting past the end pads the list with Unknown steps up to the index, so
					// writing index 4 into an empty list gives four Unknown steps and then the
					// value.
					this.FillTo(index);
					// A null value is stored as Unknown, so the list never holds null through this
					// setter.
					this.steps[index] = value ?? CatalogUri.StepItem.Unknown;
				}
			}

			/// <summary>
			/// Gets count steps in a list.
			/// </summary>
			public int Count
			{
				get
				{
					return this.steps.Count;
				}
			}

			object ICloneable.Clone()
			{
				return this.Clone();
			}

			/// <summary>
			/// Returns an enumerator over the steps of the list.
			/// </summary>
			public IEnumerator<StepItem> GetEnumerator()
			{
				return this.steps.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			private void FillTo(int index)
			{
				if (index < this.steps.Count)
					return;

				// After this loop the count is at least index + 1.
				for (int i = this.steps.Count; i < index + 1; i++)
					this.steps.Add(CatalogUri.StepItem.Unknown);
			}

			/// <summary>
			/// Adds steps to the end of constructed list <see cref="CatalogUri.StepList"/>
			/// </summary>
			/// <param name="range">The steps that be added to the constructed list.</param>
			public void AddRange(IEnumerable<StepItem> range)
			{
				this.steps.AddRange(range);
			}

			/// <summary>
			/// Adds steps to the position of constructed list <see cref="CatalogUri.StepList"/>
			/// </summary>
			/// <param name="position">The position of the constructed list where will need to add
			/// the steps from <paramref name="range"/>.</param>
			/// <param name="range">The steps that will be added to the constructed list.</param>
			public void AddRange(int position, IEnumerable<StepItem> range)
			{
				// Pads with Unknown steps so position is a valid slot or the end of the list.
				this.FillTo(position);

				foreach (var item in range)
				{
					// Overwrites existing slots from position on, then appends once the end is
					// reached.
					if (this.steps.Count > position)
						this.steps[position] = item;
					else
						this.steps.Add(item);

					position++;
				}

				// Drops whatever followed the written range, so the list ends exactly after the
				// last inserted item. For example, [a,b,c,d] with position 1 and range [x] gives
				// [a,x].
				this.ClearFrom(position);
			}

			/// <summary>
			/// Gets steps from list.
			/// </summary>
			/// <param name="position">Start index for selecting.</param>
			/// <param name="firstController">Predicate of step number when start selecting.</param>
			/// <param name="lastController">Predicate of step number when end selecting.</param>
			public IList<StepItem> GetFrom(int position, Predicate<StepItem> firstController, Predicate<StepItem> lastController)
			{
				if (position >= this.steps.Count)
					return new List<StepItem>(0);

				// Capacity is the most that can be selected, from position to the end.
				List<StepItem> firstSelected = new List<StepItem>(this.steps.Count - position);

				int lastSelectedPosition = -1;
				bool started = false;
				for (int i = position; i < this.steps.Count; i++)
				{
					StepItem item = this.steps[i];
					// Once the first predicate has matched, every later item is taken, including
					// ones that match neither predicate.
					started = started || firstController(item);
					if (!started) continue;
					firstSelected.Add(item);

					if (!lastController(item)) continue;
					// Remembers the last item matching the end predicate; anything taken after it
					// is trimmed below.
					lastSelectedPosition = firstSelected.Count - 1;
				}

				// Empty when nothing starts the selection or nothing after the start satisfies the
				// end predicate.
				if (!started || lastSelectedPosition < 0) return new List<StepItem>(0);

				// Cuts trailing items after the last end match, for example [a,b,"",""] with the
				// end test IsVisible keeps [a,b].
				if (lastSelectedPosition != firstSelected.Count - 1)
					firstSelected.RemoveRange(lastSelectedPosition + 1, firstSelected.Count - lastSelectedPosition - 1);
				return firstSelected;
			}

			/// <summary>
			/// Get count steps from start select - <paramref name="position"/> index after a condition <paramref name="firstController"/>
			/// to end select condition <paramref name="lastController"/>.
			/// </summary>
			/// <returns>Count selected steps in a list.<returns>
			/// <param name="position">Start select index of steps.</param>
			/// <param name="firstController">Start select condition.</param>
			/// <param name="lastController">End select condition.</param>
			public int GetCountFrom(int position, Predicate<StepItem> firstController, Predicate<StepItem> lastController)
			{
				return GetFrom(position, firstController, lastController).Count();
			}

			/// <summary>
			/// Removes steps after a <paramref name="position"/> count <paramref name="count"/>. Resize the list.
			/// </summary>
			/// <param name="position">Start removed position.</param>
			/// <param name="count">Removed count steps.</param>
			public void RemoveInterval(int position, int count)
			{
				// A start past the end is a no-op, but a count running past the end still throws
				// from RemoveRange.
				if (position >= this.steps.Count)
					return;

				this.steps.RemoveRange(position, count);
				this.steps.TrimExcess();
			}

			/// <summary>
			/// Removes step at position in a list.
			/// </summary>
			/// <param name="position">Start removed step position in a list.</param>
			public void RemoveAt(int position)
			{
				this.steps.RemoveAt(position);
			}

			/// <summary>
			/// Removes steps from a <paramref name="position"/> to the end - resize.
			/// </summary>
			/// <param name="position">Start removed position.</param>
			public void ClearFrom(int position)
			{
				if (position >= this.steps.Count)
					return;

				this.steps.RemoveRange(position, this.steps.Count - position);
				this.steps.TrimExcess();
			}

			/// <summary>
			/// Removes all items in a list.
			/// </summary>
			public void Clear()
			{
				this.steps.Clear();
				this.steps.TrimExcess();
			}

			/// <summary>
			/// Creates the new list with string representation of the CatalogUri link.
			/// </summary>
			/// <returns>New cloned a list.</returns>
			public StepList Clone()
			{
				StepList newList = new StepList();
				// The new list holds the same StepItem instances; they are immutable, so sharing
				// them is harmless.
				newList.steps.AddRange(this.steps);
				return newList;
			}
		}

		/// <summary>
		/// Three alternatives. The first is "schema:" with an optional catalog, domain and group,
		/// each after its own '/'. The second is "/domain/group". The third is "./group". The first
		/// three forms may be followed by more "/step" parts. The last alternative is a bare list
		/// of steps. Any of these may end in "?query". Segments allow word characters, spaces, '.',
		/// '-' and ','.
		/// </summary>
		private const string Pattern = @"((((^(?<schema>(\w+)|(\.))?:/(/(?<catalog>[\w,\s,\.,\-]*))?(/(?<domain>[\w,\s,\.,\-]*))?(/(?<group>[\w,\s,\.,\-]*))?)|(^/(?<domain>[\w,\s,\.,\-]*)/(?<group>[\w,\s,\.,\-]*))|(^(?<domain>\.)/(?<group>[\w,\s,\.,\-]*)))(/(?<step>[\w,\s,\.,\-]*))*)|((^|/)(?<step>[\w,\s,\.,\-]*))+)(\?(?<query>.*))?$";
		private static readonly Regex Expression = new Regex(Pattern, RegexOptions.Compiled | RegexOptions.Singleline);
		private readonly StepList steps;
		private string query;

		/// <summary>
		/// Creates a new object from the specified address of the string representation of the address.
		/// </summary>
		/// <param name="address">The address is like the specified string representation of the address from which the new object
		/// will be created; the address is like the specified string values that are automatically converted to an object CatalogUri.</param>
		/// <param name="readonlyuri">CatalogUri instance created by this constructor will be read-only if set to <c>true</c>.</param>
		public CatalogUri(string address, bool readonlyuri = false)
			: this()
		{
			// Parse goes through the property setters, so the read-only flag must be set only
			// after parsing.
			this.Parse(address);
			this.IsReadonly = readonlyuri;
		}

		/// <summary>
		/// Creates a new object from the specified address of the Uri object.
		/// </summary>
		/// <param name="uri">The address from which the new object will be created.</param>
		/// <param name="readonlyuri">CatalogUri instance created by this constructor will be read-only if set to <c>true</c>.</param>
		public CatalogUri(Uri uri, bool readonlyuri = false)
			: this()
		{
			if (uri == null)
				throw new ArgumentNullException("uri");

			// AbsoluteUri is the escaped form, so escaped characters such as %20 fall outside the
			// segment character classes used by Pattern.
			this.Parse(uri.AbsoluteUri);
			this.IsReadonly = readonlyuri;
		}

		/// <summary>
		/// The default constructor for the CatalogUri. This address is empty.
		/// </summary>
		public CatalogUri()
		{
			this.steps = new StepList();
		}

		/// <summary>
		/// The constructor from the enumerable list of steps.
		/// </summary>
		/// <param name="steps">The list of the steps in the constructed address.</param>
		public CatalogUri(IEnumerable<StepItem> steps)
		{
			this.steps = new StepList(steps);
		}

		private CatalogUri(StepList steps)
		{
			// Takes ownership of the given list without copying; Clone passes a fresh copy here.
			this.steps = steps;
		}

		/// <summary>
		/// Is a relative address, such as b:///some/group/index/1
		/// </summary>
		public bool IsRelative
		{
			get
			{
				// "Relative" means only that the schema is not a real name; an address with no
				// schema but with a catalog is still relative.
				return !Schema.IsAssigned;
			}
		}

		/// <summary>
		/// Is an absolute address, such as mail:///9/mail.fake.local/administrator/quantity/users
		/// </summary>
		public bool IsAbsolute
		{
			get
			{
				return Schema.IsAssigned;
			}
		}

		/// <summary>
		/// Is this CatalogUri valid. It depends on what you assign or do not assign steps.
		/// For example, if the schema is not assigned, or catalog is not assigned,
		/// or the group is assigned, but the domain is not assigned, uri is also valid;
		/// If the group or domain is not assigned, and item is assigned,
		/// this address is invalid because you can not determine which item.
		/// </summary>
		public bool IsValid
		{
			get
			{
				// Requires a schema and a catalog; a group needs a domain, and an item needs a
				// group. Steps after the item are not checked.
				return
					Schema.IsAssigned &&
					Catalog.IsAssigned &&
					(Domain.IsAssigned || !Group.IsAssigned) &&
					(Group.IsAssigned || !Item.IsAssigned);
			}
		}

		/// <summary>
		/// Gets whether or not this CatalogUri instance is read-only. This CatalogUri instance is read-only
		/// if it was created by the constructor that takes as argument a read-only Boolean parameter.
		/// </summary>
		public bool IsReadonly { get; private set; }

		/// <summary>
		/// Gets or sets the address schema.
		/// </summary>
		public StepItem Schema
		{
			// Fixed slots: 0 schema, 1 catalog, 2 domain, 3 group, 4 item; later slots are extra
			// path steps. Reads past the end return Unknown.
			get { return this.steps[0]; }
			set
			{
				if (IsReadonly) throw new ReadOnlyException();
				this.steps[0] = value;
			}
		}

		/// <summary>
		/// Gets or sets the address of the catalog.
		/// </summary>
		public StepItem Catalog
		{
			get { return this.steps[1]; }
			set
			{
				if (IsReadonly) throw new ReadOnlyException();
				this.steps[1] = value;
			}
		}

		/// <summary>
		/// Gets or sets the address of the domain.
		/// </summary>
		public StepItem Domain
		{
			get { return this.steps[2]; }
			set
			{
				if (IsReadonly) throw new ReadOnlyException();
				this.steps[2] = value;
			}
		}

		/// <summary>
		/// Gets or sets address-group (<see cref="CatalogUri.Group"/>).
		/// </summary>
		public StepItem Group
		{
			get { return this.steps[3]; }
			set
			{
				if (IsReadonly) throw new ReadOnlyException();
				this.steps[3] = value;
			}
		}

		/// <summary>
		/// Gets or sets the address of the item in a group (<see cref="CatalogUri.Item"/>).
		/// </summary>
		public StepItem Item
		{
			get { return this.steps[4]; }
			set
			{
				if (IsReadonly) throw new ReadOnlyException();
				this.steps[4] = value;
			}
		}

		/// <summary>
		/// Returns the list of all "assigned" address - without schema, catalog, domain and group:
		/// mail://adminpc.local/users/administrator/property/1 - returns the "property" and "1" address in the list.
		/// </summary>
		public IList<string> Steps
		{
			get
			{
				// Starts at slot 4, so the item is included; the output is cut after the last
				// visible step, so trailing empty steps are dropped.
				return steps
					.GetFrom(4, i => true, i => i.IsAssigned || i.IsVisible)
					.Select(i => i.Name)
					.ToList();
			}
		}

		/// <summary>
		/// Gets values of the members list.
		/// </summary>
		/// <value>
		/// The set of values that make up the CatalogUri, the returned values will be
		/// any value except scheme, catalog, domain and group.
		/// Default will return <b>all</b> members.
		/// </value>
		public List<StepItem> StepItems
		{
			get
			{
				// Copies every slot, including schema, catalog, domain and group.
				return steps.ToList();
			}
		}

		/// <summary>
		/// Returns true, if the CatalogUri assigned steps. Upon false, the address
		/// may be the address of the scheme.
		/// </summary>
		public bool StepsIsAssigned
		{
			get
			{
				// Any slot counts, even Unknown padding, so an address with only a schema is
				// already true here.
				return this.steps.Count > 0;
			}
		}

		/// <summary>
		/// Gets the list path, which does not include schemes, catalog, domain and groups.
		/// Path is a list of any values except the scheme, catalog, domain, and group.
		/// For example, you want to get a list of entries used to obtain a particular link group.
		/// </summary>
		public string Path
		{
			get
			{
				return string.Join("/", this.Steps);
			}
		}

		/// <summary>
		/// Is there a definition of the address (<see cref="CatalogUri.Path"/>).
		/// Path is a list of any values except the scheme, catalog, domain, and group.
		/// </summary>
		public bool PathIsAssigned
		{
			get
			{
				// Same selection as Steps, so this is true whenever Steps is non-empty.
				return this.steps.GetCountFrom(4, i => true, i => i.IsAssigned || i.IsVisible) > 0;
			}
		}

		/// <summary>
		/// Gets the full list of addresses that make up the CatalogUri.
		/// That is, all but schemes and the catalogue of addresses.
		/// </summary>
		public string FullPath
		{
			get
			{
				// Starts at slot 2, the domain. Unknown steps between visible ones are kept and
				// print as "<unknown>".
				return string.Join("/", this.steps
					.GetFrom(2, i => true, i => i.IsAssigned || i.IsVisible)
					.Select(i => i.Name));
			}
		}

		/// <summary>
		/// Is there a definition of complete address (<see cref="CatalogUri.FullPath"/>).
		/// That is, all but schemes and the catalogue of addresses.
		/// </summary>
		public bool FullPathIsAssigned
		{
			get
			{
				return this.steps.GetCountFrom(2, i => true, i => i.IsAssigned || i.IsVisible) > 0;
			}
		}

		/// <summary>
		/// Gets the relative address without specifying the scheme, and the catalog.
		/// Relative address, from a specified segment of the domain in the path to the assigned.
		/// </summary>
		public string RelativePath
		{
			get
			{
				// Starts at the first assigned step from the domain on and stops at the last
				// assigned one; Unknown or empty steps between them are kept.
				return string.Join("/", this.steps
					.GetFrom(2, i => i.IsAssigned, i => i.IsAssigned)
					.Select(i => i.Name));
			}
		}

		/// <summary>
		/// Is there a definition of relative address (<see cref="CatalogUri.RelativePath"/>).
		/// Hold true, if the relative address - checking.
		/// </summary>
		public bool RelativeIsAssigned
		{
			get
			{
				return this.steps.GetCountFrom(2, i => i.IsAssigned, i => i.IsAssigned) > 0;
			}
		}

		/// <summary>
		/// Gets or sets additional parameters for the address.
		/// </summary>
		public string Query
		{
			get
			{
				return query;
			}
			set
			{
				if (IsReadonly) throw new ReadOnlyException();
				// Null is stored as empty so QueryIsAssigned and the string builders never see
				// null.
				query = value ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets the definition of additional parameters for the address.
		/// </summary>
		public bool QueryIsAssigned
		{
			get
			{
				return !string.IsNullOrEmpty(query);
			}
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		/// <summary>
		/// Converts a string value to the address to the appropriate object CatalogUri.
		/// </summary>
		/// <param name="address">String representation of the address.</param>
		/// <returns></returns>
		public static implicit operator CatalogUri(string address)
		{
			return address == null ? null : new CatalogUri(address);
		}

		/// <summary>
		/// Converts the object address CatalogUri to the line display of the address.
		/// </summary>
		/// <param name="address">The address of the object that returns its string representation.</param>
		/// <returns></returns>
		public static implicit operator string(CatalogUri address)
		{
			return address == null ? null : address.MakeUriString();
		}

		/// <summary>
		/// Converts the address Uri object to the appropriate object CatalogUri.
		/// </summary>
		/// <param name="address">Uri object.</param>
		/// <returns></returns>
		public static implicit operator CatalogUri(Uri address)
		{
			return address == null ? null : new CatalogUri(address);
		}

		/// <summary>
		/// Convert the address object CatalogUri in Uri</b>.
		/// </summary>
		/// <param name="address">The converted object CatalogUri in Uri.</param>
		/// <returns></returns>
		public static implicit operator Uri(CatalogUri address)
		{
			return address == null ? null : address.MakeUri();
		}

		private void Parse(string address)
		{
			if (address == null)
				throw new ArgumentNullException("address");

			// Clears the list first so parsing always starts from an empty list.
			steps.Clear();

			var match = Expression.Match(address);

			// A missing schema or catalog becomes Unknown, an empty one becomes Empty, and "."
			// becomes Current; for domain and group a missing part is Empty instead.
			Schema = Utils.Prepare(match.Groups["schema"], StepItem.Unknown, StepItem.Empty, StepItem.Current);
			Catalog = Utils.Prepare(match.Groups["catalog"], StepItem.Unknown, StepItem.Empty, StepItem.Current);
			// These setters write slots 0 to 3 first, so the steps appended below start at slot 4,
			// the item.
			Domain = Utils.Prepare(match.Groups["domain"], StepItem.Empty, StepItem.Empty, StepItem.Current);
			Group = Utils.Prepare(match.Groups["group"], StepItem.Empty, StepItem.Empty, StepItem.Current);

			// Every '/'-separated step capture is appended in order with an empty tag; for a bare
			// relative path such as "group/item" this includes the leading parts.
			var group = match.Groups["step"];
			if (group.Success)
				steps.AddRange(group.Captures.Cast<Capture>().Select(capture => new StepItem(capture.Value, string.Empty)));

			// An item without a group marks the group Unknown rather than Empty, so IsValid and
			// Validate report the gap.
			if (Item.IsAssigned && Group.IsEmpty)
				Group = StepItem.Unknown;
			// This runs after the group fix-up above, so a group made Unknown there does not
			// trigger it; only an assigned item or group with an empty domain does.
			if ((Item.IsAssigned || Group.IsAssigned) && (Domain.IsEmpty))
				Domain = StepItem.Unknown;

			// An unmatched group yields "", so Query is never null after parsing.
			Query = match.Groups["query"].Value;
		}

		/// <summary>
		/// Initializes the assigned path of the current address.
		/// </summary>
		/// <param name="basePath">The address that will serve as the basis for the assigned
		/// host portion of the scheme, and the like, of the current address.
		/// This address will <b>take precedence</b> over the assigned addresses of the current
		/// address to be added.</param>
		/// <exception cref="System.ArgumentException">
		/// <paramref name="basePath"/> is null or empty.
		/// </exception>
		public void SetPathParts(string basePath)
		{
			// An empty string is rejected here, although the CatalogUri constructor would accept
			// it.
			if (string.IsNullOrEmpty(basePath)) throw new ArgumentException("basePath is null or empty.", "basePath");

			this.SetPathParts(new CatalogUri(basePath));
		}

		/// <summary>
		/// Initializes the assigned path of the current address.
		/// </summary>
		/// <param name="basePath">The address that will serve as the basis for the assigned
		/// host portion of the scheme, and the like, of the current address.
		/// This address will <b>take precedence</b> over the assigned addresses of the current
		/// address to be added.</param>
		/// <exception cref="System.ArgumentException">
		/// <paramref name="basePath"/> is null.
		/// </exception>
		public void SetPathParts(Uri basePath)
		{
			if (basePath == null) throw new ArgumentNullException("basePath", "basePath is null.");

			this.SetPathParts(new CatalogUri(basePath));
		}

		/// <summary>
		/// Initializes the assigned path of the current address.
		/// </summary>
		/// <param name="basePath">The address that will serve as the basis for the assigned
		/// host portion of the scheme, and the like, of the current address.
		/// This address will <b>take precedence</b> over the assigned addresses of the current
		/// address to be added.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="basePath"/> is null or empty.
		/// </exception>
		public void SetPathParts(CatalogUri basePath)
		{
			if (basePath == null)
				throw new ArgumentNullException("basePath");

			if (IsReadonly)
				throw new ReadOnlyException();

			// Only assigned parts of the base overwrite this address; Unknown, Current or empty
			// parts of the base leave the current values.
			if (basePath.Schema.IsAssigned)
				Schema = basePath.Schema;
			if (basePath.Catalog.IsAssigned)
				Catalog = basePath.Catalog;
			if (basePath.Domain.IsAssigned)
				Domain = basePath.Domain;
			if (basePath.Group.IsAssigned)
				Group = basePath.Group;
		}

		/// <summary>
		/// Discarding paths to the current mode position <paramref name="segment"/>.
		/// </summary>
		/// <param name="segment">Fill segment number.</param>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// <paramref name="segment"/> less zero or gretter 4.
		/// </exception>
		public void ShiftStepsTo(CatalogUriSegments segment)
		{
			if (IsReadonly)
				throw new ReadOnlyException();

			// Valid range is 0 to 4, schema through item.
			if ((int)segment < 0 || (int)segment > 4)
				throw new ArgumentOutOfRangeException("segment");

			// Removes the slots from segment up to but not including slot 4, so the item and later
			// steps move down. For example, with segment 2, slots 2 and 3 go and the item moves to
			// slot 2.
			this.steps.RemoveInterval((int)segment, 4 - (int)segment);
		}

		/// <summary>
		/// Discarding paths to the last <paramref name="count"/>.
		/// </summary>
		/// <param name="count">Count discarded positions.</param>
		public CatalogUri DiscardFinalSteps(int count = 1)
		{
			// The read-only flag is not copied by Clone, so the copy can be trimmed even when this
			// address is read-only.
			var ret = this.Clone();

			if (count <= 0)
				throw new ArgumentOutOfRangeException("count");

			// Counts all slots, including Unknown padding.
			if (steps.Count < count)
				throw new ArgumentOutOfRangeException("count");

			ret.RemoveFinalSteps(count);
			return ret;
		}

		/// <summary>
		/// Discarding paths to the current mode position <param name="catalogUriSegments"/>.
		/// </summary>
		/// <returns>Cloned <see cref="CatalogUri"/> with item value according to the specified <param name="catalogUriSegments"/>.</returns>
		public CatalogUri DiscardStepsAfter(CatalogUriSegments catalogUriSegments)
		{
			var ret = this.Clone();
			// Keeps the first (int)catalogUriSegments slots, for example 2 keeps the schema and
			// catalog.
			if (ret.steps.Count > (int)catalogUriSegments)
				ret.RemoveFinalSteps(ret.steps.Count - (int)catalogUriSegments);
			return ret;
		}

		/// <summary>
		/// Removes steps last <paramref name="count"/>.
		/// </summary>
		/// <param name="count">Count steps that will removed.</param>
		public void RemoveFinalSteps(int count = 1)
		{
			if (IsReadonly)
				throw new ReadOnlyException();

			if (count <= 0)
				throw new ArgumentOutOfRangeException("count");

			if (steps.Count < count)
				throw new ArgumentOutOfRangeException("count");

			// Removes the last count slots, which may include the fixed schema-to-item slots.
			steps.RemoveInterval(steps.Count - count, count);
		}

		/// <summary>
		/// Removes step at <paramref name="position"/>.
		/// </summary>
		/// <param name="position">Start removed step position in a <see cref="CatalogUri"/> list.</param>
		public void RemoveAt(int position)
		{
			if (IsReadonly)
				throw new ReadOnlyException();

			steps.RemoveAt(position);
		}

		/// <summary>
		/// Get <see cref="CatalogUri"/> which contained only base path schema, catalog and step according to the specified index.
		/// </summary>
		/// <param name="basePath">The base path from which will get <see cref="CatalogUri"/> which contained only base path.</param>
		/// <param name="relativePath">The relative path which will added accrding specified index.</param>
		/// <param name="segment">The index used to merge steps. "Relative" path shifted and all steps which has steps index is more than the specified one will replaced.</param>
		/// <returns>
		/// <see cref="CatalogUri"/> which contained only base path schema, catalog and steps - according to the index.
		/// </returns>
		public static CatalogUri Merge(CatalogUri basePath, CatalogUri relativePath, CatalogUriSegments segment)
		{
			if (basePath == null)
				throw new ArgumentNullException("basePath", "basePath is null.");

			if (relativePath == null)
				throw new ArgumentNullException("relativePath", "path is null.");

			// Only a relative address may be merged in; an address with an assigned schema throws.
			if (!relativePath.IsRelative)
				throw new InvalidOperationException();

			// Works on a copy, so basePath is not changed; the result is not read-only even if the
			// base is.
			var ret = basePath.Clone();

			// The assigned run of the relative address from its domain slot on overwrites the base
			// from the segment slot on, and everything after it is dropped. For example, segment 3
			// with "/g/i" replaces the group and item.
			if (segment != CatalogUriSegments.FullPath)
				ret.steps.AddRange((int)segment, relativePath.steps.GetFrom(2, i => i.IsAssigned, i => i.IsAssigned));
			else
				ret.steps.AddRange(relativePath.steps.GetFrom(2, i => i.IsAssigned, i => i.IsAssigned));

			return ret;
		}

		/// <summary>
		/// Merged two "Uri" instance into a single "Uri" instance, which is complete.
		/// </summary>
		/// <param name="basePath">The CatalogUri that will service as the uri being merged.</param>
		/// <param name="relativePath">The CatalogUri that will service as the relative uri being merged.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="basePath" /> or <paramref name="relativePath" /> is null.
		/// </exception>
		/// <returns>The combined address.</returns>
		public static CatalogUri Merge(CatalogUri basePath, CatalogUri relativePath)
		{
			// Merges at the first unassigned slot of the base, counting down from the item; when
			// the item is assigned, the relative steps are appended.
			return Merge(basePath, relativePath, basePath.FindRight());
		}

		/// <summary>
		/// Merges this instance of the CatalogUri as the specified CatalogUri before addition.
		/// </summary>
		/// <param name="relativePath">The CatalogUri that will service as the relative uri being merged.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="relativePath"/> is null.
		/// </exception>
		/// <returns></returns>
		public CatalogUri Merge(CatalogUri relativePath)
		{
			return Merge(this, relativePath);
		}

		/// <summary>
		/// Merged two "Uri" instance into a single "Uri" instance, which is complete.
		/// </summary>
		/// <param name="relativePath">The CatalogUri that will service as the relative uri being merged.</param>
		/// <param name="segment">The index used to merge steps. "Relative" path shifted and all steps which has steps index is more than the specified one will replaced.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="relativePath" /> is null.
		/// </exception>
		/// <returns>The combined address.</returns>
		public CatalogUri Merge(CatalogUri relativePath, CatalogUriSegments segment)
		{
			return Merge(this, relativePath, segment);
		}

		/// <summary>
		/// Merged two CatalogUri instance into a single CatalogUri instance, which is complete.
		/// </summary>
		/// <param name="basePath">The CatalogUri that will service as the uri being merged.</param>
		/// <param name="relativePath">The address in a string (normal URI string) that will servise as the relative URI being merged.</param>
		/// <param name="segment">The index used to merge steps. "Relative" path shifted and all steps which has steps index is more than the specified one will replaced.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="basePath" /> or <paramref name="relativePath" /> is null.
		/// </exception>
		/// <exception cref="System.FormatException">
		/// <paramref name="relativePath" /> is not valid or is an empty string.
		/// </exception>
		/// <returns>The combine address.</returns>
		public static CatalogUri Merge(CatalogUri basePath, string relativePath, CatalogUriSegments segment)
		{
			return Merge(basePath, new CatalogUri(relativePath), segment);
		}

		/// <summary>
		/// Merged two CatalogUri instance into a single CatalogUri instance, which is complete.
		/// </summary>
		/// <param name="basePath">The CatalogUri that will service as the uri being merged.</param>
		/// <param name="relativePath">The address in a string (normal URI string) that will servise as the relative URI being merged.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="basePath" /> or <paramref name="relativePath" /> is null.
		/// </exception>
		/// <exception cref="System.FormatException">
		/// <paramref name="relativePath" /> is not valid or is an empty string.
		/// </exception>
		/// <returns>The combine address.</returns>
		public static CatalogUri Merge(CatalogUri basePath, string relativePath)
		{
			return Merge(basePath, new CatalogUri(relativePath), basePath.FindRight());
		}

		/// <summary>
		/// Merges this instance of the CatalogUri as the specified CatalogUri.
		/// </summary>
		/// <param name="relativePath">The CatalogUri that will service as the relative uri being merged.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="relativePath"/> is null.
		/// </exception>
		/// <returns></returns>
		public CatalogUri Merge(string relativePath)
		{
			return Merge(this, relativePath);
		}

		/// <summary>
		/// Merges this instance of the CatalogUri as the specified CatalogUri.
		/// </summary>
		/// <param name="relativePath">The CatalogUri that will service as the relative uri being merged.</param>
		/// <param name="segment">The index used to merge steps. "Relative" path shifted and all steps which has steps index is more than the specified one will replaced.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="relativePath"/> is null.
		/// </exception>
		/// <returns>A new CatalogUri instance formed from this instance being merged the specified both.</returns>
		public CatalogUri Merge(string relativePath, CatalogUriSegments segment)
		{
			return Merge(this, relativePath, segment);
		}

		/// <summary>
		/// Gets the index search for the last "assigned" address.
		/// </summary>
		/// <returns>The index of the search item from the common list of addresses. That is, if not transfer the schema,
		/// the catalog, domain, and group - the search will find the item.</returns>
		public CatalogUriSegments FindRight()
		{
			// Walks from the item down to the schema and returns the slot just after the deepest
			// assigned part; when nothing is assigned, the result is Schema.
			var ret = CatalogUriSegments.FullPath;
			if (Item.IsAssigned) return ret;
			ret = CatalogUriSegments.Item;
			if (Group.IsAssigned) return ret;
			ret = CatalogUriSegments.Group;
			if (Domain.IsAssigned) return ret;
			ret = CatalogUriSegments.Domain;
			if (Catalog.IsAssigned) return ret;
			ret = CatalogUriSegments.Catalog;
			if (Schema.IsAssigned) return ret;
			ret = CatalogUriSegments.Schema;
			return ret;
		}

		/// <summary>
		/// Gets the index search for the first "assigned" address.
		/// </summary>
		/// <returns>The index of the search item from the general list of address. That is, if the diversion of the scheme,
		/// the catalog do not, domain and group - the search will find assigned steps.</returns>
		public CatalogUriSegments FindLeft()
		{
			// Returns the first assigned part from the schema on, or FullPath when none of the
			// five is assigned.
			if (Schema.IsAssigned) return CatalogUriSegments.Schema;
			if (Catalog.IsAssigned) return CatalogUriSegments.Catalog;
			if (Domain.IsAssigned) return CatalogUriSegments.Domain;
			if (Group.IsAssigned) return CatalogUriSegments.Group;
			if (Item.IsAssigned) return CatalogUriSegments.Item;
			return CatalogUriSegments.FullPath;
		}

		/// <summary>
		/// Validate address CatalogUri. Add to the List on error.
		/// </summary>
		/// <param name="exList">List errors where will be added.</param>
		public bool Validate(List<ArgumentException> exList)
		{
			// exList is appended to, not cleared, so errors already in the list make the result
			// false.
			if (!Schema.IsAssigned)
				exList.Add(new ArgumentException("Схема не назначена. Сформировать строку адреса невозможно.", "Schema"));

			if (!Catalog.IsAssigned)
				exList.Add(new ArgumentException("Каталог не назначен. Сформировать строку адреса невозможно.", "Catalog"));

			// A domain that is shown but not real, such as "<unknown>" or ".", is an error; an
			// empty domain is allowed.
			if (Domain.IsVisible && !Domain.IsAssigned)
				exList.Add(new ArgumentException("Домен не назначен. Сформировать строку адреса невозможно.", "Domain"));

			if (Group.IsVisible && !Group.IsAssigned)
				exList.Add(new ArgumentException("Группа не назначена. Сформировать строку адреса невозможно.", "Group"));

			if (!Domain.IsAssigned && Group.IsAssigned)
				exList.Add(new ArgumentException("Домен не назначен, при заданной группе. Сформировать строку адреса невозможно.", "Domain, Group"));

			if (!Group.IsAssigned && Item.IsAssigned)
				exList.Add(new ArgumentException("Группа не задана, при заданном элементе. Сформировать строку адреса невозможно.", "Group, Item"));

			return exList.Count == 0;
		}

		/// <summary>
		/// Does no validation, so unassigned parts print as "&lt;unknown&gt;" or as nothing;
		/// ToString and MakeUri use it directly.
		/// </summary>
		private string MakeUriStringPrivate()
		{
			var ret = new StringBuilder();

			ret.Append((string)Schema);

			// Always writes "://" even when the schema or catalog is empty.
			ret.Append("://");
			ret.Append((string)Catalog);

			if (FullPathIsAssigned)
			{
				ret.Append("/");
				ret.Append(FullPath);
			}

			if (QueryIsAssigned)
			{
				ret.Append("?");
				ret.Append(Query);
			}

			return ret.ToString();
		}

		/// <summary>
		/// Makes the address of the line to the address.
		/// </summary>
		public string MakeUriString()
		{
			List<ArgumentException> exList = new List<ArgumentException>();
			if (!this.Validate(exList))
			{
				// A single error is thrown as-is; two or more are wrapped in an
				// AggregateException.
				if (exList.Count == 1)
					throw exList[0];

				throw new AggregateException(exList);
			}

			return MakeUriStringPrivate();
		}

		/// <summary>
		/// Makes the complete address is how the <see cref="System.Uri"/>
		/// </summary>
		public Uri MakeUri()
		{
			// Skips Validate; invalid parts can make the Uri constructor throw.
			return new Uri(MakeUriStringPrivate());
		}

		/// <summary>
		/// Mark address as "readonly".
		/// </summary>
		public void MakeReadonly()
		{
			this.IsReadonly = true;
		}

		/// <summary>
		/// Gets the string representation of the CatalogUri address.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return MakeUriStringPrivate();
		}

		/// <summary>
		/// Creates a copy of the address.
		/// </summary>
		public CatalogUri Clone()
		{
			// The steps and the query are copied; the read-only flag is not.
			var newItem = new CatalogUri(steps.Clone());
			newItem.query = this.query;
			return newItem;
		}

		private static class Utils
		{
			/// <summary>
			/// Maps one regex group to a step: an unmatched group gives unsuccessValue, an empty
			/// one gives forEmptyValue, and a lone "." (after trimming) gives dotValue; any other
			/// text becomes a step through Get, so a ':' inside it splits off a tag.
			/// </summary>
			public static StepItem Prepare(Group group, StepItem unsuccessValue, StepItem forEmptyValue, StepItem dotValue)
			{
				if (!group.Success)
					return unsuccessValue;

				if (string.IsNullOrEmpty(group.Value))
					return forEmptyValue;

				if (group.Value.Trim() == ".")
					return dotValue;

				return group.Value;
			}
		}
	}
}
