#nullable enable

using System;
using System.Windows;
using System.Windows.Forms.Integration;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Провайдер упаковки пользовательских элементов управления
	/// </summary>
	public abstract class GenericControlBoxingProvider
	{
		/// <summary>
		/// The private constructor means only nested types can derive, so Wpf and the nested
		/// provider are the only implementations.
		/// </summary>
		private GenericControlBoxingProvider()
		{

		}

		/// <summary>
		/// WPF-провайдер провайдер упаковки пользовательских элементов управления
		/// </summary>
		public static GenericControlBoxingProvider Wpf = new WpfBoxingProvider();

		/// <summary>
		/// Упаковать пользовательский контрол
		/// </summary>
		/// <param name="control">Пользовательский контрол</param>
		/// <returns><see langword="null"/> - выбрасывает пользовательский контрол</returns>
		public abstract object? Create(object control);

		private sealed class WpfBoxingProvider : GenericControlBoxingProvider
		{
			public override object? Create(object control)
			{
				// A Windows Forms user control is placed inside a WindowsFormsHost so it can live
				// in a WPF tree.
				if (control is System.Windows.Forms.UserControl userControl)
					return new WpfBoxedControl(userControl);

				// A WPF element is returned as it is, with no wrapper.
				if (control is FrameworkElement wpfControl)
					return wpfControl;

				// Any other value, null included, gives null, and the caller must treat it as not
				// displayable.
				return null;
			}

			/// <summary>
			/// Упакованный ВИН-контрола
			/// </summary>
			private sealed class WpfBoxedControl : WindowsFormsHost
			{
				private readonly System.Windows.Forms.UserControl embeddedControl;

				/// <summary>
				/// Конструктор
				/// </summary>
				/// <param name="embeddedControl">Встраиваемый контрол</param>
				public WpfBoxedControl(System.Windows.Forms.UserControl embeddedControl) =>
					Child = this.embeddedControl = embeddedControl;

				/// <inheritdoc />
				protected override void Dispose(bool disposing)
				{
					// The host is disposed first; the embedded control is disposed explicitly
					// afterwards, so the user control lives and dies with its wrapper.
					base.Dispose(disposing);
					((IDisposable)embeddedControl).Dispose();
				}
			}
		}
	}
}
