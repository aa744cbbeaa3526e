/*
 * Holds a signed 32-bit integer option with a default value; the base class validates, parses and
 * serializes it as text. Constructors give the base a parser built on Int32.Parse and a serializer
 * built on ToString, then record the general value editor type name and the settings in the
 * primary policy container. Overloads without validators use the static defaults: the text check
 * needs text that Int32.TryParse can read, and the value check accepts any integer.
 */
using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	public sealed class IntDefaultOptionItem : DefaultOptionItem<Int32>
	{
        private const string editor = "LorreNor.Uc.Infrastructure.Layout.OptionsEditor.ValueEditor, LorreNor.Uc.Infrastructure.Layout";


        /// <summary>
        /// "3000000000" is larger than Int32.MaxValue (2147483647) and "1.5" has a fraction, so
        /// both fail with a message quoting the text; "-42" passes.
        /// </summary>
        private static Validator<String> StandartStringValidator = new Validator<String>((IDefaultOptionItem i, String f, out String m) =>
        {
            m = String.Empty;
            Int32 res;
            if (Int32.TryParse(f, out res))
            {
                return true;
            }
            else
            {
                m = String.Format("Ошибка преобразования [{0}]  в знаковое целое.", f);
                return false;
            }
        });

        /// <summary>
        /// Any integer is accepted; range limits need a custom item validator passed to one of the
        /// full constructors.
        /// </summary>
        private static Validator<Int32> StandartValueValidator = new Validator<Int32>((IDefaultOptionItem i, Int32 f, out String m) =>
        {
            m = String.Empty;
            return true;
        });

        /// <summary>
        /// Creates its own policy container, so the editor policies it records are not shared with
        /// other options.
        /// </summary>
        public IntDefaultOptionItem(String name, String ufName, String description, Int32 value, OptionEditorSettings editorSettings, Validator<String> stringValidator, Validator<Int32> itemValidator)
            : base(name, new PolicyContainer(), ufName, description, value,
            (System.Converter<String, IDataContextItem>)
                (f => new TypedDataContextItem<Int32>(name, Int32.Parse(f))),

                (System.Converter<IDataContextItem, String>)
                (f => f.ItemValue.ToString()), stringValidator, itemValidator)
        {
            SetEditorPolicy(editor, editorSettings);
        }

        public IntDefaultOptionItem(String name, String ufName, String description, Int32 value, OptionEditorSettings editorSettings) :
            this(name, new PolicyContainer(), ufName, description, value, editorSettings, StandartStringValidator, StandartValueValidator)
        {
        }

        public IntDefaultOptionItem(String name, String ufName, String description, Int32 value) :
            this(name, new PolicyContainer(), ufName, description, value, null, StandartStringValidator, StandartValueValidator)
        {
        }


        /// <summary>
        /// The parser lambda captures name, so each deserialized item carries this option's name.
        /// </summary>
        public IntDefaultOptionItem(String name, IPolicyContainer policy, String ufName, String description, Int32 value, OptionEditorSettings editorSettings, Validator<String> stringValidator, Validator<Int32> itemValidator)
            : base(name, policy, ufName, description, value,
            (System.Converter<String, IDataContextItem>)
                (f => new TypedDataContextItem<Int32>(name, Int32.Parse(f))),

                (System.Converter<IDataContextItem, String>)
                (f => f.ItemValue.ToString()), stringValidator, itemValidator)
        {
            SetEditorPolicy(editor, editorSettings);
        }

        /// <summary>
        /// Passing a shared container keeps any editor policy already registered there under the
        /// same keys.
        /// </summary>
        public IntDefaultOptionItem(String name, IPolicyContainer policy, String ufName, String description, Int32 value) :
            this(name, policy, ufName, description, value, null, StandartStringValidator, StandartValueValidator)
        {
        }
	}
}
