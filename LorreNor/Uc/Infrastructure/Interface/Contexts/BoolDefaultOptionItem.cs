/*
 * Holds a Boolean option with a default value; the base class validates, parses and serializes it
 * as text. Each constructor gives the base a parser built on Boolean.Parse and a serializer built
 * on ToString, so "True" and "False" round-trip. It then records the boolean editor type name and
 * the editor settings in the primary policy container. Overloads without validators use the static
 * defaults: the text check accepts only what Boolean.TryParse can read, and the value check
 * accepts every flag.
 */
using System;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	public sealed class BoolDefaultOptionItem : DefaultOptionItem<Boolean>
	{
        private const string editor = "LorreNor.Uc.Infrastructure.Layout.OptionsEditor.BooleanValueEditor, LorreNor.Uc.Infrastructure.Layout";

        /// <summary>
        /// Rejects text Boolean.TryParse cannot read, such as "yes" or "1", with a message that
        /// quotes the text. "true" and " False " pass because parsing ignores case and surrounding
        /// whitespace.
        /// </summary>
        private static Validator<String> StandartStringValidator = new Validator<String>((IDefaultOptionItem i, String f, out String m) =>
        {
            m = String.Empty;
            Boolean res;
            if (Boolean.TryParse(f, out res))
            {
                return true;
            }
            else
            {
                m = String.Format("Ошибка преобразования [{0}] в флаг Да/Нет.", f);
                return false;
            }
        });

        /// <summary>
        /// Every flag is valid, so with the defaults only the text stage can reject input.
        /// </summary>
        private static Validator<Boolean> StandartValueValidator = new Validator<Boolean>((IDefaultOptionItem i, Boolean f, out String m) =>
        {
            m = String.Empty;
            return true;
        });

        /// <summary>
        /// Creates its own policy container, so the editor policies set here are not shared with
        /// other options.
        /// </summary>
        public BoolDefaultOptionItem(String name, String ufName, String description, Boolean value, OptionEditorSettings editorSettings, Validator<String> stringValidator, Validator<Boolean> itemValidator)
            : base(name, new PolicyContainer(), ufName, description, value,
            (System.Converter <String, IDataContextItem>)
                (f => new TypedDataContextItem<Boolean>(name, Boolean.Parse(f))),

                (System.Converter<IDataContextItem, String>)
                (f => f.ItemValue.ToString()), stringValidator, itemValidator)
        {
            // Runs after the base constructor, so PrimaryPolicy is already assigned; null settings
            // become the all-enabled default.
            SetEditorPolicy(editor, editorSettings);
        }

        public BoolDefaultOptionItem(String name, String ufName, String description, Boolean value, OptionEditorSettings editorSettings) :
            this(name, new PolicyContainer(), ufName, description, value, editorSettings, StandartStringValidator, StandartValueValidator)
        {
        }

        public BoolDefaultOptionItem(String name, String ufName, String description, Boolean value) :
            this(name, new PolicyContainer(), ufName, description, value, null, StandartStringValidator, StandartValueValidator)
        {
        }

        /// <summary>
        /// With a shared container, an editor policy already registered under the same key is kept,
        /// because SetEditorPolicy only adds missing keys.
        /// </summary>
        public BoolDefaultOptionItem(String name, IPolicyContainer policy, String ufName, String description, Boolean value, OptionEditorSettings editorSettings, Validator<String> stringValidator, Validator<Boolean> itemValidator)
            : base(name, policy, ufName, description, value,
            (System.Converter<String, IDataContextItem>)
                (f => new TypedDataContextItem<Boolean>(name, Boolean.Parse(f))),

                (System.Converter<IDataContextItem, String>)
                (f => f.ItemValue.ToString()), stringValidator, itemValidator)
        {
            SetEditorPolicy(editor, editorSettings);
        }

        public BoolDefaultOptionItem(String name, IPolicyContainer policy, String ufName, String description, Boolean value) :
            this(name, policy, ufName, description, value, null, StandartStringValidator, StandartValueValidator)
        {
        }
    }
}
