/*
 * Event data naming an option and the OptionsDataContextBase that holds it; the constructor
 * rejects a null context, and a null or empty option name, with ArgumentNullException.
 */
using System;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
	public class OptionsDataContextEventArgs : System.EventArgs
	{
		private OptionsDataContextBase context;

		private String optionName;

		public OptionsDataContextEventArgs(OptionsDataContextBase context, String optionName)
		{
			if (context == null) throw new ArgumentNullException("context");
			if (String.IsNullOrEmpty(optionName)) throw new ArgumentNullException("optionName");

			this.optionName = optionName;
			this.context = context;
		}

		public String OptionName
		{
			get
			{
				return this.optionName;
			}
		}

		public OptionsDataContextBase Context
		{
			get
			{
				return this.context;
			}
		}
	}
}
