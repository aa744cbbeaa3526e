/*
 * Carries one note string, which is set only through the constructor.
 */
using System;

namespace LorreNor.Uc.Infrastructure.Layout.UI
{
	internal class AddNoteEventArgs : EventArgs
	{
		public AddNoteEventArgs(string note)
		{
			Note = note;
		}
		public string Note { get; private set; }
	}
}
