// Stands in for the UI-element layer of Infragistics.Win (Infragistics WinForms): UIElement, the draw and creation
// filter interfaces, the condition context and the editor data filter. The controls of this stand-in are plain
// WinForms controls, so elements are only the objects the tree's filters and mouse handlers receive.
using System;
using System.Drawing;

namespace Infragistics.Win
{
	[Flags]
	public enum DrawPhase { None = 0, BeforeDrawImageBackground = 4, BeforeDrawForeground = 32 }

	/// <summary>A part of a control's surface, with the object it shows (its context).</summary>
	public class UIElement
	{
		private readonly object context;

		public UIElement(UIElement parent, object context) { Parent = parent; this.context = context; }

		public UIElement Parent { get; }
		public Rectangle Rect { get; set; }

		/// <summary>The object of type <paramref name="type"/> this element or one of its parents shows.</summary>
		public object GetContext(Type type)
		{
			for (UIElement e = this; e != null; e = e.Parent)
				if (e.context != null && type.IsInstanceOfType(e.context)) return e.context;
			return null;
		}

		/// <summary>This element or the nearest parent of type <paramref name="type"/>.</summary>
		public UIElement GetAncestor(Type type)
		{
			for (UIElement e = this; e != null; e = e.Parent) if (type.IsInstanceOfType(e)) return e;
			return null;
		}
	}

	public class TextUIElementBase : UIElement
	{
		public TextUIElementBase(UIElement parent, object context, string text) : base(parent, context) { Text = text; }
		public string Text { get; set; }
	}

	public class TextUIElement : TextUIElementBase
	{
		public TextUIElement(UIElement parent, object context, string text) : base(parent, context, text) { }
	}

	public class EmbeddableUIElementBase : UIElement
	{
		public EmbeddableUIElementBase(UIElement parent, object context) : base(parent, context) { }
	}

	public class UIElementEventArgs : EventArgs
	{
		public UIElementEventArgs(UIElement element) { Element = element; }
		public UIElement Element { get; }
	}

	/// <summary>Appearance values used while one element is drawn.</summary>
	public struct AppearanceData
	{
		public VAlign TextVAlign;
	}

	public struct UIElementDrawParams
	{
		public UIElement Element;
		public AppearanceData AppearanceData;
	}

	public interface IUIElementDrawFilter
	{
		DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams);
		bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams);
	}

	public interface IUIElementCreationFilter
	{
		void AfterCreateChildElements(UIElement parent);
		bool BeforeCreateChildElements(UIElement parent);
	}

	public interface IConditionContextProvider
	{
	}

	public interface IEditorDataFilter
	{
	}
}
