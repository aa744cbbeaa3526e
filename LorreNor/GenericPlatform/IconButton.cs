#nullable enable

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorreNor.GenericPlatform
{
	/// <summary>
	/// Кнопка с изображением иконки
	/// </summary>
	public sealed class IconButton : Button
	{
		/// <summary>
		/// Иконка
		/// </summary>
		public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
			"Icon", typeof(Geometry), typeof(IconButton));

		/// <summary>
		/// Радиус закругления углов
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
			"CornerRadius", typeof(CornerRadius), typeof(IconButton));

		/// <summary>
		/// Отступы внутреннего элемента кнопки
		/// </summary>
		public static readonly DependencyProperty ContentPaddingProperty = DependencyProperty.Register(
			"ContentPadding", typeof(Thickness), typeof(IconButton));

		/// <summary>
		/// Ширина внутренного элемента кнопки
		/// </summary>
		public static readonly DependencyProperty ContentWidthProperty = DependencyProperty.Register(
			"ContentWidth", typeof(double), typeof(IconButton));

		/// <summary>
		/// Высота внутренного элемента кнопки
		/// </summary>
		public static readonly DependencyProperty ContentHeightProperty = DependencyProperty.Register(
			"ContentHeight", typeof(double), typeof(IconButton));

		/// <summary>
		/// Иконка
		/// </summary>
		public Geometry? Icon
		{
			// Without a default value in the metadata, Icon is null until it is set.
			get => (Geometry) GetValue(IconProperty);
			set => SetValue(IconProperty, value);
		}

		/// <summary>
		/// Радиус закругления углов
		/// </summary>
		public CornerRadius CornerRadius
		{
			// All these properties are registered without metadata, so they have their type's
			// default value and do not affect layout when changed.
			get => (CornerRadius) GetValue(CornerRadiusProperty);
			set => SetValue(CornerRadiusProperty, value);
		}

		/// <summary>
		/// Отступы внутреннего элемента кнопки
		/// </summary>
		public Thickness ContentPadding
		{
			get => (Thickness) GetValue(ContentPaddingProperty);
			set => SetValue(ContentPaddingProperty, value);
		}

		/// <summary>
		/// Ширина внутренного элемента кнопки
		/// </summary>
		public double ContentWidth
		{
			// ContentWidth and ContentHeight start at 0.0, not NaN, so any template using them
			// gets zero size unless they are set.
			get => (double) GetValue(ContentWidthProperty);
			set => SetValue(ContentWidthProperty, value);
		}

		/// <summary>
		/// Высота внутренного элемента кнопки
		/// </summary>
		public double ContentHeight
		{
			get => (double) GetValue(ContentHeightProperty);
			set => SetValue(ContentHeightProperty, value);
		}
	}
}
