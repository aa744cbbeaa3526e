/*
 * Abstract base for panel settings kept in a UcSmartOptionsContainer under a key given by each
 * subclass. It adds the set of expanded node names and a font size.
 */
using LorreNor.Uc.Infrastructure.Interface.Contexts;
using System.Collections.Generic;

namespace LorreNor.CorLib.Uc.Infrastructure.Layout
{
    abstract class PanelSettingsContainer : LorreNor.Uc.UcSmartOptionsContainer
    {
        protected PanelSettingsContainer(string settingsKey)
            : base(settingsKey)
        {
        }

        public HashSet<string> ExpandedNodes
        {
            get;
            set;
        }

        public float FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// Lets outside code call the base MarkModified.
        /// </summary>
        public void SetModified()
        {
            MarkModified();
        }
    }
}
