/*
 * Displays the tooltip text of the current presentation context in a read-only rich text box. When
 * the container calls Initialize, the panel registers a nested provider in the root work item's
 * provider collection and hands it a reference to itself. On each visual-state refresh, the
 * provider copies the first available context's tooltip text into the box.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;

using LorreNor.Uc.Infrastructure.Interface.Services;
using LorreNor.Uc.Cab.Extension;

namespace LorreNor.Uc.Infrastructure.Layout.UI.Tooltip
{
	[SmartPart]
	internal sealed partial class TooltipInfoPanel : UserControl
	{
		#region Поля

		/// <summary>
		/// Created in Initialize; until then no provider is registered for this panel.
		/// </summary>
		private TooltipUpdateProvider updateProvider = null;
		private IWindowsTreeService windowsTreeService;
		private IUcCommandService commandService;
		#endregion

		#region Конструкторы

		/// <summary>
		/// Инициализирует новый экземпляр класса <c>TooltipInfoPanel</c>.
		/// </summary>
		public TooltipInfoPanel()
		{
			InitializeComponent();

			this.Dock = DockStyle.Fill;
		}

		#endregion

		#region Методы

		[InjectionMethod]
		public void Initialize(WorkItem workItem, IWindowsTreeService pWindowsTreeService, IUcCommandService pCommandService)
		{
			this.windowsTreeService = pWindowsTreeService;
			this.commandService = pCommandService;
			// Registered under the provider type's full name as key. SetView must follow, because
			// Refresh reads the view field and would fail while it is null.
			this.updateProvider = workItem.RootWorkItem.Providers.AddNew<TooltipUpdateProvider, LorreNor.Uc.Infrastructure.Interface.Providers.IUcVisualStateUpdateProvider>(
				typeof(TooltipUpdateProvider).FullName);
			this.updateProvider.SetView(this);
		}

		#endregion

		[CabWeakReferenceProvider]
		private class TooltipUpdateProvider : LorreNor.Uc.Infrastructure.Interface.Providers.IUcVisualStateUpdateProvider
		{
			#region Поля

			private IUcResourceManagersService resourceManagerService;

			private TooltipInfoPanel view;

			#endregion

			#region Конструкторы

			/// <summary>
			/// Инициализирует новый экземпляр класса <c>TooltipUpdateProvider</c>.
			/// </summary>
			/// <param name="resourceManagerService">Сервис доступа к коллекциям связанных ресурсов.</param>
			[InjectionConstructor]
			public TooltipUpdateProvider(
				IUcResourceManagersService resourceManagerService)
			{ this.resourceManagerService = resourceManagerService; }

			#endregion

			#region Методы

			/// <summary>
			/// Links the provider to the panel whose text box Refresh writes to.
			/// </summary>
			internal void SetView(
				TooltipInfoPanel pView)
			{
				view = pView;
			}

			#endregion

			#region IUcVisualStateUpdateProvider Members

			/// <summary>
			/// Приоритет поставщика.
			/// </summary>
			public int Priority
			{
				get { return 0; }
			}

			/// <summary>
			/// Обновляет состояние визуального интерфейса.
			/// </summary>
			/// <param name="info">Информация для обновления визуального интерфейса.</param>
			public void Refresh(LorreNor.Uc.Infrastructure.Interface.Providers.UcVisualStateRefreshInfo info)
			{
				// A null tooltip text is written as an empty string, so the box is cleared when a
				// context has no tooltip.
				view.tooltipRichTextBox.Text = info.FirstAvailablePresentationContext.ToolTipText ?? string.Empty;
			}

			#endregion IUcVisualStateUpdateProvider Members
		}
	}
}
