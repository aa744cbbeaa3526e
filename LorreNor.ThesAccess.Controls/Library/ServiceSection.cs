/*
 * Maps a configuration section onto three nested levels: named profiles, each holding classifiers,
 * each holding typed fields. Each level is a ConfigurationElementCollection keyed by the required
 * name attribute. The configuration runtime builds the entries through CreateNewElement and
 * identifies them through GetElementKey. Readers go from NamedConfigs to a profile, then to its
 * Classifiers, and then to that classifier's Properties.
 */
using System.Configuration;

namespace LorreNor.ThesAccess.Config.Service
{
	/// <summary>
	/// Секция конфигурации сервиса справочников ("thesaccess.service"): конфигурационные профили, их классификаторы
	/// и поля классификаторов.
	/// <code>
	/// &lt;thesaccess.service&gt;
	///   &lt;namedConfigs&gt;
	///     &lt;add name="..."&gt;&lt;classifiers&gt;&lt;add name="..."&gt;&lt;properties&gt;&lt;add name="..." type="int" caption="..."/&gt;...
	/// </code>
	/// </summary>
	public class ServiceSection : ConfigurationSection
	{
		/// <summary>
		/// IsDefaultCollection = false puts the entries under their own namedConfigs tag instead of
		/// directly inside the section element.
		/// </summary>
		[ConfigurationProperty("namedConfigs", IsDefaultCollection = false)]
		[ConfigurationCollection(typeof(ServiceNamedConfigElementCollection))]
		public ServiceNamedConfigElementCollection NamedConfigs
		{
			get { return (ServiceNamedConfigElementCollection)base["namedConfigs"]; }
		}
	}

	/// <summary> Конфигурационный профиль </summary>
	public class ServiceNamedConfigElement : ConfigurationElement
	{
		/// <summary>
		/// IsKey makes the name the element's identity within its collection, and IsRequired makes
		/// the loader reject an entry without a name.
		/// </summary>
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)base["name"]; }
			set { base["name"] = value; }
		}

		/// <summary>
		/// Classifiers are nested inside each profile, so the same classifier name can appear in
		/// different profiles with different field lists.
		/// </summary>
		[ConfigurationProperty("classifiers", IsDefaultCollection = false)]
		[ConfigurationCollection(typeof(ServiceClassifierElementCollection))]
		public ServiceClassifierElementCollection Classifiers
		{
			get { return (ServiceClassifierElementCollection)base["classifiers"]; }
		}
	}

	/// <summary> Классификатор профиля </summary>
	public class ServiceClassifierElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)base["name"]; }
			set { base["name"] = value; }
		}

		[ConfigurationProperty("properties", IsDefaultCollection = false)]
		[ConfigurationCollection(typeof(ServiceClassifierPropertyElementCollection))]
		public ServiceClassifierPropertyElementCollection Properties
		{
			get { return (ServiceClassifierPropertyElementCollection)base["properties"]; }
		}
	}

	/// <summary> Поле классификатора </summary>
	public class ServiceClassifierPropertyElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)base["name"]; }
			set { base["name"] = value; }
		}

		/// <summary> Описание типа (int, string, datetime ...) </summary>
		[ConfigurationProperty("type", DefaultValue = "string")]
		public string Type
		{
			// When the attribute is absent, this returns "string"; the text is not checked against
			// any list of type names here.
			get { return (string)base["type"]; }
			set { base["type"] = value; }
		}

		[ConfigurationProperty("caption", DefaultValue = "")]
		public string Caption
		{
			// When the attribute is absent, this returns an empty string rather than null.
			get { return (string)base["caption"]; }
			set { base["caption"] = value; }
		}
	}

	public class ServiceNamedConfigElementCollection : ConfigurationElementCollection
	{
		public ServiceNamedConfigElement this[int index]
		{
			// Positional access in the order the runtime holds the entries; it lets callers walk
			// every profile without knowing their names.
			get { return (ServiceNamedConfigElement)BaseGet(index); }
		}

		/// <summary> Профиль по имени или null </summary>
		public new ServiceNamedConfigElement this[string name]
		{
			// BaseGet with a key returns null when no profile has that name. The new modifier
			// hides the indexer inherited from ConfigurationElement, which reads attributes by
			// property name; here the string is an element key.
			get { return (ServiceNamedConfigElement)BaseGet(name); }
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new ServiceNamedConfigElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			// The element key is the name attribute, which is what the string indexer above looks
			// up.
			return ((ServiceNamedConfigElement)element).Name;
		}
	}

	public class ServiceClassifierElementCollection : ConfigurationElementCollection
	{
		public ServiceClassifierElement this[int index]
		{
			get { return (ServiceClassifierElement)BaseGet(index); }
		}

		/// <summary> Классификатор по имени или null </summary>
		public new ServiceClassifierElement this[string name]
		{
			// Returns null for an unknown classifier name, in the same way as the profile lookup.
			get { return (ServiceClassifierElement)BaseGet(name); }
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new ServiceClassifierElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((ServiceClassifierElement)element).Name;
		}
	}

	/// <summary>
	/// Fields have only a positional indexer, so finding a field by name means iterating over the
	/// collection.
	/// </summary>
	public class ServiceClassifierPropertyElementCollection : ConfigurationElementCollection
	{
		public ServiceClassifierPropertyElement this[int index]
		{
			get { return (ServiceClassifierPropertyElement)BaseGet(index); }
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new ServiceClassifierPropertyElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			// Field names act as keys, so each field is identified by its name within one
			// classifier.
			return ((ServiceClassifierPropertyElement)element).Name;
		}
	}
}
