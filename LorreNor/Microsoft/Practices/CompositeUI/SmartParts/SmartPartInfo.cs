using System;
using System.ComponentModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>
    /// How a workspace shows a smart part: its title and description.
    /// </summary>
    public interface ISmartPartInfo
    {
        string Title { get; set; }
        string Description { get; set; }
    }

    /// <summary>
    /// Gives the smart-part info of a smart part, in the info type a workspace asks for.
    /// </summary>
    public interface ISmartPartInfoProvider
    {
        ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
    }

    [ToolboxItem(false)]
    public class SmartPartInfo : Component, ISmartPartInfo
    {
        private string title = string.Empty;
        private string description = string.Empty;

        public SmartPartInfo()
        {
        }

        public SmartPartInfo(string title, string description)
        {
            this.title = title;
            this.description = description;
        }

        [Category("Layout")]
        [DefaultValue("")]
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        [Category("Layout")]
        [DefaultValue("")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// A new info of type <typeparamref name="TSmartPartInfo"/> with the title and description
        /// of <paramref name="source"/>.
        /// </summary>
        public static TSmartPartInfo ConvertTo<TSmartPartInfo>(ISmartPartInfo source)
            where TSmartPartInfo : ISmartPartInfo, new()
        {
            if (source == null) throw new ArgumentNullException("source");
            TSmartPartInfo info = new TSmartPartInfo();
            info.Title = source.Title;
            info.Description = source.Description;
            return info;
        }
    }

    /// <summary>
    /// A designer component that holds the smart-part infos of a view, one per info type, and
    /// hands out the one a workspace asks for.
    /// </summary>
    public class SmartPartInfoProvider : Component, ISmartPartInfoProvider
    {
        private readonly System.Collections.Generic.List<ISmartPartInfo> items = new System.Collections.Generic.List<ISmartPartInfo>();

        public SmartPartInfoProvider()
        {
        }

        public SmartPartInfoProvider(IContainer container)
            : this()
        {
            if (container != null)
                container.Add(this);
        }

        public System.Collections.Generic.List<ISmartPartInfo> Items
        {
            get { return items; }
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            if (smartPartInfoType == null) throw new ArgumentNullException("smartPartInfoType");
            foreach (ISmartPartInfo info in items)
                if (smartPartInfoType.IsInstanceOfType(info))
                    return info;
            return null;
        }
    }

    /// <summary>
    /// Marks a class as a smart part: a view the work item keeps in its SmartParts and a workspace
    /// can show.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class SmartPartAttribute : Attribute
    {
    }

    public class WorkspaceEventArgs : EventArgs
    {
        private readonly object smartPart;

        public WorkspaceEventArgs(object smartPart)
        {
            this.smartPart = smartPart;
        }

        public object SmartPart
        {
            get { return smartPart; }
        }
    }

    public class WorkspaceCancelEventArgs : CancelEventArgs
    {
        private readonly object smartPart;

        public WorkspaceCancelEventArgs(object smartPart)
        {
            this.smartPart = smartPart;
        }

        public object SmartPart
        {
            get { return smartPart; }
        }
    }

    [Serializable]
    public class ActivationException : Exception
    {
        public ActivationException()
        {
        }

        public ActivationException(string message)
            : base(message)
        {
        }

        public ActivationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ActivationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
