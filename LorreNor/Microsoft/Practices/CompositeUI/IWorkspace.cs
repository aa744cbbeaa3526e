/*
 * Declares what a workspace offers: showing, hiding, activating and closing smart parts, applying
 * display information to one, listing them, and events raised around closing and activation.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A place smart parts are shown in.
    /// </summary>
    public interface IWorkspace
    {
        event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;
        event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        ReadOnlyCollection<object> SmartParts { get; }
        object ActiveSmartPart { get; }

        void Activate(object smartPart);
        void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo);
        void Close(object smartPart);
        void Hide(object smartPart);
        void Show(object smartPart);
        void Show(object smartPart, ISmartPartInfo smartPartInfo);
    }
}
