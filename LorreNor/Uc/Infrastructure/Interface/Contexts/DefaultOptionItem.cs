/*
 * Holds a typed option value together with a display name, a description, text conversion and
 * validation. The constructor checks and stores the delegates that subclasses supply. Deserializer
 * passes text through the string validator, then the parser, then the item validator, and the
 * ContextItemValue setter applies the item validator before storing. The editor type name and the
 * editor settings live as singleton lifetime policies in the primary policy container;
 * SetEditorPolicy writes them once and EditorSettings reads them back.
 */
using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	public class DefaultOptionItem<TItem> : TypedDataContextItem<TItem>, IDefaultOptionItem
	{
		protected const String OptionEditorPolicyKey = "OptionEditor";

		protected const String OptionEditorSettingsPolicyKey = "OptionEditorSettings";

		private String ufName;

		private String description;

		private IPolicyContainer primaryPolicy;

		private IPolicyContainer policy;

		/// <summary>
		/// Parser from text to a data context item; Deserializer calls it only after the string
		/// validator accepts the text.
		/// </summary>
		private System.Converter<String, IDataContextItem> deserializer;

		private System.Converter<IDataContextItem, String> serializer;

		private Validator<String> stringValidator;

		private Validator<TItem> itemValidator;

		public DefaultOptionItem(String name, IPolicyContainer primaryPolicy, String ufName, String description, TItem value,
			System.Converter<String, IDataContextItem> deserializer,
			System.Converter<IDataContextItem, String> serializer, Validator<String> stringValidator, Validator<TItem> itemValidator)
			: base(name, value, true)
		{
			// Empty strings are rejected for ufName and description with ArgumentNullException,
			// the same as null.
			if (String.IsNullOrEmpty(ufName)) throw new ArgumentNullException("ufName");
			if (primaryPolicy == null) throw new ArgumentNullException("primaryPolicy");
			if (String.IsNullOrEmpty(description)) throw new ArgumentNullException("description");
			if (deserializer == null) throw new ArgumentNullException("deserializer");
			if (serializer == null) throw new ArgumentNullException("serializer");
			if (stringValidator == null) throw new ArgumentNullException("stringValidator");
            if (itemValidator == null) throw new ArgumentNullException("itemValidator");

			this.ufName = ufName;
			this.description = description;
			this.deserializer = deserializer;
			this.serializer = serializer;
            this.stringValidator = stringValidator;
            this.itemValidator = itemValidator;
			this.primaryPolicy = primaryPolicy;
			// The public Policy is a separate container built from the primary one; editor
			// policies are written to the primary container, not to this one.
			this.policy = new PolicyContainer(this.primaryPolicy);

		}

		protected void SetEditorPolicy(String editor, OptionEditorSettings settings)
		{
			if (String.IsNullOrEmpty(editor)) throw new ArgumentNullException("editor");

			// Null settings become a fresh instance with editing, reset and visibility all
			// enabled.
			OptionEditorSettings _settings = settings != null ? settings :
				new OptionEditorSettings()
				{
					CanEdit = true,
					CanReset = true,
					Visible = true
				};

			IPolicyList<ILifetimePolicy> policyContainer = this.PrimaryPolicy.Acquire<ILifetimePolicy>();

			// Keys already present are left alone, so when options share a primary container, the
			// first one to register keeps its editor and its settings.
			if (!policyContainer.Contains(OptionEditorPolicyKey))
				policyContainer.Add(OptionEditorPolicyKey, new SingletonLifetimePolicy(editor));

			if (!policyContainer.Contains(OptionEditorSettingsPolicyKey))
				policyContainer.Add(OptionEditorSettingsPolicyKey, new SingletonLifetimePolicy(_settings));
		}


		protected IPolicyContainer PrimaryPolicy
		{
			get
			{
				return this.primaryPolicy;
			}
		}

		/// <summary>
		/// Returns null when no settings policy has been registered.
		/// </summary>
		private OptionEditorSettings GetEditorSettings()
		{

            ILifetimePolicy lifetimePolicy;

			IPolicyList<ILifetimePolicy> policyContainer = this.PrimaryPolicy.Acquire<ILifetimePolicy>();

            if (policyContainer.TryGet(OptionEditorSettingsPolicyKey, out lifetimePolicy))
                return lifetimePolicy.GetValue<OptionEditorSettings>();

			return null;
		}

		public String Description
		{
			get
			{
				return this.description;
			}

		}

		public String UfName
		{
			get
			{
				return this.ufName;
			}

		}

		public IPolicyContainer Policy
		{
			get
			{
				return this.policy;
			}

		}

		public OptionEditorSettings EditorSettings
		{
			get { return this.GetEditorSettings(); }
		}

		public String Serializer(IDataContextItem item)
		{
			if (item == null) throw new ArgumentNullException("item");

            return serializer(item);
		}

        public override TItem ContextItemValue
        {
            get
            {
                return base.ContextItemValue;
            }
            set
            {
                String message;

                // On failure this throws a FormatException naming ufName and the validator's
                // message, and the stored value stays unchanged.
                if (!Validate((Object)value, out message))
                {
                    throw new FormatException(String.Format("Ошибка [{1}] при проверке параметра: [{0}].", this.ufName, message));
                }

                base.ContextItemValue = value;
            }
        }


		/// <summary>
		/// Example for an Int32 option: "12a" fails the string check and throws before any parsing.
		/// "42" passes, parses to 42, and must then pass the item validator before the item is
		/// returned.
		/// </summary>
		public IDataContextItem Deserializer(String stringValue)
		{
            String message;

            if (!Validate(stringValue, out message))
            {
                throw new FormatException(String.Format("Ошибка [{1}] при проверке параметра: [{0}].", this.ufName, message)); 
            }

            IDataContextItem item = deserializer(stringValue);

            if (!Validate((Object)item.ItemValue, out message))
            {
                throw new FormatException(String.Format("Ошибка [{1}] при проверке параметра: [{0}].", this.ufName, message));
            }

            return item;
		}

        public Boolean Validate(String stringValue, out String message)
        {
            // A null validator clears the message and reports success.
            return this.stringValidator != null ? this.stringValidator(this, stringValue, out message) : ((message = String.Empty) == String.Empty);

        }

        public Boolean Validate(Object itemValue, out String message)
        {
            // The cast to TItem throws InvalidCastException when itemValue holds a value of
            // another type.
            return this.stringValidator != null ? this.itemValidator(this, (TItem)itemValue, out message) : ((message = String.Empty) == String.Empty);
        }


    }
}
