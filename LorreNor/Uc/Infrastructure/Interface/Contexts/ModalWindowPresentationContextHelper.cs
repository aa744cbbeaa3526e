/*
 * Keeps the settings of the window shown for a presentation as named, typed items inside a
 * PresentationContext, read and written through a DataContextHelper, so that one party can fill
 * them in and another can read them back later from the same context. The constructor marks the
 * context with a boolean flag and supplies defaults only for settings that are not already stored.
 * IsModalWindowPresentationContext tests that flag. FillWindowSmartPartInfo requires the flag,
 * builds a fresh helper over the context, and copies every setting, plus the context's own title
 * and description, onto a WindowSmartPartInfo. A helper must therefore have been built over a
 * context before FillWindowSmartPartInfo is called with it.
 */
using LorreNor.Shared;
using Microsoft.Practices.CompositeUI.WinForms;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    public class ModalWindowPresentationContextHelper
    {
        /// <summary>
        /// Wraps the same PresentationContext given to the constructor. Every property reaches its
        /// item through it by a fixed key string, which is how a second helper over that context
        /// reads back the values that the first one wrote.
        /// </summary>
        private readonly DataContextHelper context;

        public ModalWindowPresentationContextHelper(PresentationContext context)
        {
            // Checked before the helper is created or the flag is written.
            if (context == null)
                throw new ArgumentNullException("context");

            PresentationContext = context;
            this.context = new DataContextHelper(context);

            // Sets the marker that IsModalWindowPresentationContext looks for, so building a
            // helper is enough to make the context count as a modal-window context. It is written
            // on every construction, including the one inside FillWindowSmartPartInfo.
            this.context.Acquire<bool>("ModalWindowPresentationContext", true).ContextItemValue = true;

            // Если значение уже установлено, то не перезаписываем его, иначе будет "потерянно" переданное в NCI прикладное значение.
            if (!this.context.Contains("ModalWindowPresentationContextHelper.StartPosition", true)) StartPosition = FormStartPosition.WindowsDefaultLocation;
            // Each check must use exactly the key of the matching property below. With a
            // mismatched key, Contains would never find the item, and the default would overwrite
            // a caller's value every time a helper is built.
            if (!this.context.Contains("ModalWindowPresentationContextHelper.MinimizeBox", true)) MinimizeBox = true;
            if (!this.context.Contains("ModalWindowPresentationContextHelper.MaximizeBox", true)) MaximizeBox = true;
            if (!this.context.Contains("ModalWindowPresentationContextHelper.ControlBox", true)) ControlBox = true;
            if (!this.context.Contains("ModalWindowPresentationContextHelper.ShowInTaskbar", true)) ShowInTaskbar = true;
            if (!this.context.Contains("ModalWindowPresentationContextHelper.FormBorderStyle", true)) FormBorderStyle = FormBorderStyle.Sizable;
        }

        public PresentationContext PresentationContext { get; private set; }

        /// <summary>
        /// Returns false when the flag item is missing or holds false, and throws only for a null
        /// context.
        /// </summary>
        public static bool IsModalWindowPresentationContext(PresentationContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            DataContextHelper contextHelper = new DataContextHelper(context);
            bool contextItemValue;

            // Finding the item is not enough: the && also requires its stored value to be true.
            return contextHelper.TryGetContextItemValue<bool>("ModalWindowPresentationContext", true, out contextItemValue)
                && contextItemValue;
        }

        /// <summary>
        /// Because the context check runs first, a null context raises ArgumentNullException from
        /// IsModalWindowPresentationContext. An unmarked context raises InvalidOperationException
        /// before smartPartInfo is even checked for null.
        /// </summary>
        public static void FillWindowSmartPartInfo(PresentationContext context, WindowSmartPartInfo smartPartInfo)
        {
            if (!IsModalWindowPresentationContext(context))
                throw new InvalidOperationException();

            if (smartPartInfo == null)
                throw new ArgumentNullException("smartPartInfo");

            // Running the constructor again leaves stored values alone, since it skips keys
            // already present, but it fills in defaults for any that are still missing. For
            // example, an unset MinimizeBox reaches smartPartInfo as true.
            ModalWindowPresentationContextHelper contextHelper = new ModalWindowPresentationContextHelper(context);

            smartPartInfo.ControlBox = contextHelper.ControlBox;
            // The title and description come from the PresentationContext itself, not from items
            // stored by this helper.
            smartPartInfo.Description = context.WindowDescription;
            smartPartInfo.Height = contextHelper.Height;
            smartPartInfo.Location = contextHelper.Location;
            smartPartInfo.MaximizeBox = contextHelper.MaximizeBox;
            smartPartInfo.MinimizeBox = contextHelper.MinimizeBox;
            smartPartInfo.Modal = contextHelper.Modal;
            smartPartInfo.Title = context.WindowTitle;
            smartPartInfo.Width = contextHelper.Width;
            smartPartInfo.StartPosition = contextHelper.StartPosition;
            smartPartInfo.ShowInTaskBar = contextHelper.ShowInTaskbar;
            smartPartInfo.AcceptButton = contextHelper.AcceptButton;
            smartPartInfo.CancelButton = contextHelper.CancelButton;
            smartPartInfo.FormBorderStyle = contextHelper.FormBorderStyle;
        }

        /// <summary>
        /// The constructor writes no default for this property, or for Width, Height, Modal,
        /// AcceptButton and CancelButton. Until they are set, they read as whatever Acquire yields
        /// for an item that does not exist yet.
        /// </summary>
        public Point Location
        {
            get { return context.Acquire<Point>("ModalWindowPresentationContextHelper.Location", true).ContextItemValue; }
            set { context.Acquire<Point>("ModalWindowPresentationContextHelper.Location", true).ContextItemValue = value; }
        }

        public int Width
        {
            get { return context.Acquire<int>("ModalWindowPresentationContextHelper.Width", true).ContextItemValue; }
            set { context.Acquire<int>("ModalWindowPresentationContextHelper.Width", true).ContextItemValue = value; }
        }

        public int Height
        {
            get { return context.Acquire<int>("ModalWindowPresentationContextHelper.Height", true).ContextItemValue; }
            set { context.Acquire<int>("ModalWindowPresentationContextHelper.Height", true).ContextItemValue = value; }
        }

        public bool MinimizeBox
        {
            get { return context.Acquire<bool>("ModalWindowPresentationContextHelper.MinimizeBox", true).ContextItemValue; }
            set { context.Acquire<bool>("ModalWindowPresentationContextHelper.MinimizeBox", true).ContextItemValue = value; }
        }

        public bool MaximizeBox
        {
            get { return context.Acquire<bool>("ModalWindowPresentationContextHelper.MaximizeBox", true).ContextItemValue; }
            set { context.Acquire<bool>("ModalWindowPresentationContextHelper.MaximizeBox", true).ContextItemValue = value; }
        }

        public bool ControlBox
        {
            get { return context.Acquire<bool>("ModalWindowPresentationContextHelper.ControlBox", true).ContextItemValue; }
            set { context.Acquire<bool>("ModalWindowPresentationContextHelper.ControlBox", true).ContextItemValue = value; }
        }

        public bool Modal
        {
            get { return context.Acquire<bool>("ModalWindowPresentationContextHelper.Modal", true).ContextItemValue; }
            set { context.Acquire<bool>("ModalWindowPresentationContextHelper.Modal", true).ContextItemValue = value; }
        }

        /// <summary>
        /// When the constructor finds no stored value, this defaults to WindowsDefaultLocation.
        /// </summary>
        public FormStartPosition StartPosition
        {
            get { return context.Acquire<FormStartPosition>("ModalWindowPresentationContextHelper.StartPosition", true).ContextItemValue; }
            set { context.Acquire<FormStartPosition>("ModalWindowPresentationContextHelper.StartPosition", true).ContextItemValue = value; }
        }

        public bool ShowInTaskbar
        {
            get { return context.Acquire<bool>("ModalWindowPresentationContextHelper.ShowInTaskbar", true).ContextItemValue; }
            set { context.Acquire<bool>("ModalWindowPresentationContextHelper.ShowInTaskbar", true).ContextItemValue = value; }
        }

        public IButtonControl AcceptButton
        {
            get { return context.Acquire<IButtonControl>("ModalWindowPresentationContextHelper.AcceptButton", true).ContextItemValue; }
            set { context.Acquire<IButtonControl>("ModalWindowPresentationContextHelper.AcceptButton", true).ContextItemValue = value; }
        }

        public IButtonControl CancelButton
        {
            get { return context.Acquire<IButtonControl>("ModalWindowPresentationContextHelper.CancelButton", true).ContextItemValue; }
            set { context.Acquire<IButtonControl>("ModalWindowPresentationContextHelper.CancelButton", true).ContextItemValue = value; }
        }

        public FormBorderStyle FormBorderStyle
        {
            get { return context.Acquire<FormBorderStyle>("ModalWindowPresentationContextHelper.FormBorderStyle", true).ContextItemValue; }
            set { context.Acquire<FormBorderStyle>("ModalWindowPresentationContextHelper.FormBorderStyle", true).ContextItemValue = value; }
        }
    }
}
