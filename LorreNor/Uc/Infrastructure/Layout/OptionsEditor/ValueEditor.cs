using System;
using System.Windows.Forms;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using Microsoft.Practices.CompositeUI;

namespace LorreNor.Uc.Infrastructure.Layout.OptionsEditor
{
	/// <summary>
	/// Редактор значения опции по умолчанию: значение редактируется как текст, который
	/// проверяется и разбирается сериализатором опции.
	/// </summary>
	public partial class ValueEditor : UserControl, IOptionValueEditor
	{
		private OptionsDataContextBase optionsContext;
		private IDefaultOptionItem defaultItem;
		private IDataContextItem valueItem;

		public ValueEditor()
		{
			InitializeComponent();
		}

		/// <inheritdoc />
		public void Initialize(WorkItem workItem, PresentationContext context, OptionsDataContextBase optionsContext,
			IDefaultOptionItem defaultItem, IDataContextItem valueItem)
		{
			this.optionsContext = optionsContext ?? throw new ArgumentNullException(nameof(optionsContext));
			this.defaultItem = defaultItem ?? throw new ArgumentNullException(nameof(defaultItem));
			this.valueItem = valueItem;
		}

		/// <summary>
		/// Показывает в поле текущее значение опции (значение по умолчанию, если своего нет).
		/// </summary>
		public void ResetValue()
		{
			if (defaultItem == null) return;
			IDataContextItem shown = valueItem ?? (IDataContextItem)defaultItem;
			valueTextBox.Text = defaultItem.Serializer(shown);
		}

		/// <summary>
		/// Разбирает текст поля и записывает значение опции. Неверный текст даёт FormatException,
		/// значение опции при этом не меняется.
		/// </summary>
		public void UpdateData()
		{
			if (defaultItem == null) return;
			IDataContextItem parsed = defaultItem.Deserializer(valueTextBox.Text);
			optionsContext.SetOptionValue(defaultItem.Name, parsed.ItemValue);
			valueItem = optionsContext.GetItem(defaultItem.Name);
		}
	}
}
