/*
 * Flag set of fragment kinds; the values are powers of two, so they combine.
 */
using System;

namespace LanneTra.Configuration.FileLoader
{
	[Flags]
	public enum FragmentMode
	{
		Text = 1,
		ProcessingInstruction = 2,
		Comments = 4,
	}
}
