using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.UltraWinDock;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Infragistics.Practices.CompositeUI.WinForms
{
    /// <summary>
    /// A smart-part info with an image (the pane, group or tool image).
    /// </summary>
    public class ImageSmartPartInfo : SmartPartInfo
    {
        [Category("Appearance")]
        [DefaultValue(null)]
        public Image Image { get; set; }

        /// <summary>
        /// Copies the title and description of <paramref name="source"/>, and its image when it has one.
        /// </summary>
        protected static TInfo ConvertFrom<TInfo>(ISmartPartInfo source)
            where TInfo : ImageSmartPartInfo, new()
        {
            TInfo info = SmartPartInfo.ConvertTo<TInfo>(source);
            ImageSmartPartInfo imageInfo = source as ImageSmartPartInfo;
            if (imageInfo != null)
                info.Image = imageInfo.Image;
            return info;
        }
    }

    /// <summary>
    /// How an <see cref="UltraDockWorkspace"/> shows a smart part: the pane's title, tooltip and
    /// image, the group it should join and the style of a new group.
    /// </summary>
    public class UltraDockSmartPartInfo : ImageSmartPartInfo
    {
        public UltraDockSmartPartInfo()
        {
            DefaultPaneStyle = ChildPaneStyle.TabGroup;
        }

        /// <summary>
        /// Key of the dock area pane the new pane joins.
        /// </summary>
        [Category("Layout")]
        public string PreferredGroup { get; set; }

        [Category("Layout")]
        public ChildPaneStyle DefaultPaneStyle { get; set; }

        internal static UltraDockSmartPartInfo From(ISmartPartInfo source)
        {
            return ConvertFrom<UltraDockSmartPartInfo>(source);
        }
    }

    /// <summary>
    /// How an <see cref="UltraExplorerBarWorkspace"/> shows a smart part: the group's header text,
    /// tooltip and image.
    /// </summary>
    public class UltraExplorerBarSmartPartInfo : ImageSmartPartInfo
    {
        internal static UltraExplorerBarSmartPartInfo From(ISmartPartInfo source)
        {
            return ConvertFrom<UltraExplorerBarSmartPartInfo>(source);
        }
    }

    /// <summary>
    /// How an <see cref="UltraToolbarsManagerWorkspace"/> shows a smart part: as a control tool in
    /// the ribbon group or the toolbar named here.
    /// </summary>
    public class UltraToolbarsSmartPartInfo : ImageSmartPartInfo
    {
        [Category("Layout")]
        public string RibbonGroupKey { get; set; }

        [Category("Layout")]
        public string ToolbarKey { get; set; }

        internal static UltraToolbarsSmartPartInfo From(ISmartPartInfo source)
        {
            UltraToolbarsSmartPartInfo info = ConvertFrom<UltraToolbarsSmartPartInfo>(source);
            UltraToolbarsSmartPartInfo toolbarsInfo = source as UltraToolbarsSmartPartInfo;
            if (toolbarsInfo != null)
            {
                info.RibbonGroupKey = toolbarsInfo.RibbonGroupKey;
                info.ToolbarKey = toolbarsInfo.ToolbarKey;
            }
            return info;
        }
    }
}
