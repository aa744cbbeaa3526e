/*
 * Defines an option item whose value is a list of favorite node records, stored as XML text.
 * Static converters turn the list into XmlSerializer output and turn that text back into a typed
 * data-context item. Both validators accept every value, and the constructor attaches an editor
 * policy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Layout.Providers.Options
{
	sealed class ListFavoriteNodeInfoDefaultOptionItem : DefaultOptionItem<List<FavoriteNodeInfo>>
	{
		// ReSharper disable once InconsistentNaming
		private const string Editor = "LorreNor.Uc.Infrastructure.Library.Providers.Options.ListFavoriteNodeInfoDefaultOptionItem";

		/// <summary>
		/// Serializes the item's current value with an XmlSerializer built for
		/// List&lt;FavoriteNodeInfo&gt;. ItemValue must be that list type, or XmlSerializer throws.
		/// </summary>
		private static readonly Converter<IDataContextItem, string> ConverterDataContextItemToString = c =>
			{
				var serializer = new XmlSerializer(typeof(List<FavoriteNodeInfo>));
				using (var writer = new StringWriter())
				{
					serializer.Serialize(writer, c.ItemValue);
					return writer.ToString();
				}
			};

		/// <summary>
		/// Both validators return true with an empty message, so no text or list value is ever
		/// rejected.
		/// </summary>
		private static readonly Validator<string> StringValidator = (IDefaultOptionItem item, string stringValue, out string m) =>
			{
				m = string.Empty;
				return true;
			};

		private static readonly Validator<List<FavoriteNodeInfo>> ItemValidator = (IDefaultOptionItem item, List<FavoriteNodeInfo> itemValue, out string m) =>
			{
				m = string.Empty;
				return true;
			};

		public ListFavoriteNodeInfoDefaultOptionItem(string name, string ufName, string description, List<FavoriteNodeInfo> value, OptionEditorSettings editorSettings)
			: base(name, new PolicyContainer(), ufName, description, value, s =>
			{
				// The item starts as an empty list named after the option and then takes the
				// deserialized value. Malformed XML makes Deserialize throw
				// InvalidOperationException.
				IDataContextItem item = new TypedDataContextItem<List<FavoriteNodeInfo>>(name, new List<FavoriteNodeInfo>());
				var serializer = new XmlSerializer(typeof(List<FavoriteNodeInfo>));
				using (var reader = new StringReader(s))
				{
					item.ItemValue = serializer.Deserialize(reader);
				}
				return item;
			}, ConverterDataContextItemToString, StringValidator, ItemValidator)
		{
			SetEditorPolicy(Editor, editorSettings);
		}
	}
}
