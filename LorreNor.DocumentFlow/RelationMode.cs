/*
 * Whether a relation is Real, the zero default, or Virtual.
 */
namespace LorreNor.DocumentFlow
{
	public enum RelationMode
	{
		Real = 0,
		Virtual = 1
	}
}
