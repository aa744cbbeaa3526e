/*
 * States of an element builder, with Error as zero.
 */
namespace LanneTra.Configuration.FileLoader
{
	internal enum ElementBuilderState
	{
		Error = 0,
		Initial = 1,
		ParentFound = 2,
	}
}
