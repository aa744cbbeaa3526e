/*
 * Holds a preview error's title, optional description and optional exception, fixed at
 * construction.
 */
namespace LorreNor.CorLib.Uc
{
	using System;

	public sealed class PreviewErrorInfo
	{
		private readonly String title;
		private readonly String description;
		private readonly Exception exception;

		public PreviewErrorInfo(String title, String description, Exception exception)
		{
			// Only the title is required: null or empty throws ArgumentException, while
			// description and exception may be null.
			if (String.IsNullOrEmpty(title))
				throw new ArgumentException("Value cannot be null or empty.", "title");

			this.title = title;
			this.description = description;
			this.exception = exception;
		}

		public String Title
		{
			get { return this.title; }
		}

		public String Description
		{
			get { return this.description; }
		}

		public Exception Exception
		{
			get { return this.exception; }
		}
	}
}
