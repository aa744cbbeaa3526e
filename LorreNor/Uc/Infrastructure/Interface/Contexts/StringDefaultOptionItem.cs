/*
 * Holds a text option whose parser wraps the raw string in a typed item and whose serializer casts
 * the item value back to String, so text round-trips unchanged. Constructors record the same
 * general value editor type name that the integer option uses. Overloads without validators use a
 * single accept-all validator for both the text stage and the value stage.
 */
using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	public sealed class StringDefaultOptionItem : DefaultOptionItem<String>
	{
        private const string editor = "LorreNor.Uc.Infrastructure.Layout.OptionsEditor.ValueEditor, LorreNor.Uc.Infrastructure.Layout";

        /// <summary>
        /// Accepts any text, including null and empty, so with these defaults validation never
        /// causes Deserializer or the value setter to throw a FormatException.
        /// </summary>
        private static Validator<String> StandartValidator = new Validator<String>((IDefaultOptionItem i, String f, out String m) =>
        {
            m = String.Empty;
            return true;
        });

        /// <summary>
        /// Creates its own policy container, so the editor policies it records are not shared with
        /// other options.
        /// </summary>
        public StringDefaultOptionItem(String name, String ufName, String description, String value, OptionEditorSettings editorSettings, Validator<String> stringValidator, Validator<String> itemValidator)
            : base(name, new PolicyContainer(), ufName, description, value,
            (System.Converter<String, IDataContextItem>)
                (f => new TypedDataContextItem<String>(name, f)),

                (System.Converter<IDataContextItem, String>)
                (f => (String)f.ItemValue), stringValidator, itemValidator)
        {
            SetEditorPolicy(editor, editorSettings);
        }

        public StringDefaultOptionItem(String name, String ufName, String description, String value, OptionEditorSettings editorSettings) :
            this(name, new PolicyContainer(), ufName, description, value, editorSettings, StandartValidator, StandartValidator)
        {
        }

        public StringDefaultOptionItem(String name, String ufName, String description, String value) :
            this(name, new PolicyContainer(), ufName, description, value, null, StandartValidator, StandartValidator)
        {
        }

        public StringDefaultOptionItem(String name, IPolicyContainer policy, String ufName, String description, String value, OptionEditorSettings editorSettings, Validator<String> stringValidator, Validator<String> itemValidator)
            : base(name, policy, ufName, description, value, 
            (System.Converter<String, IDataContextItem>)
                (f => new TypedDataContextItem<String>(name, f)),

                (System.Converter<IDataContextItem, String>)
                (f => (String)f.ItemValue), stringValidator, itemValidator)
        {
            SetEditorPolicy(editor, editorSettings);
        }

        /// <summary>
        /// Passing a shared container keeps any editor policy already registered there.
        /// </summary>
        public StringDefaultOptionItem(String name, IPolicyContainer policy, String ufName, String description, String value) :
            this(name, policy, ufName, description, value, null, StandartValidator, StandartValidator)
        {
        }
	}
}
