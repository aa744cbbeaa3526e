/*
 * Editor flags for an option: whether it is shown, editable and resettable, all true by default.
 * The static presets build a new instance on each read, so changing one returned object never
 * alters another.
 */
using System;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	public class OptionEditorSettings
	{
		public static OptionEditorSettings DefaultOption
		{  
			get
			{
				return new OptionEditorSettings();
			}
		}

        /// <summary>
        /// Only visibility is turned off; CanEdit and CanReset keep the constructor's true.
        /// </summary>
        public static OptionEditorSettings HiddenOption
        {
            get
            {
                return new OptionEditorSettings() { Visible = false };
            }
        }

        public static OptionEditorSettings OnlyResetSupportOption
        {
            get
            {
                return new OptionEditorSettings() { Visible = true, CanReset = true, CanEdit = false };
            }
        }

        public OptionEditorSettings()
        {
            this.Visible = true;
            this.CanReset = true;
            this.CanEdit = true;
        }

		public Boolean Visible { get; set; }

		public Boolean CanEdit { get; set; }

		public Boolean CanReset { get; set; }
	}
}
