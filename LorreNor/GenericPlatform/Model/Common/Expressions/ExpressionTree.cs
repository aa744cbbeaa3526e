/*
 * Abstract base with no members; its internal constructor restricts who can derive from it.
 */
namespace LorreNor.GenericPlatform.Model.Common.Expressions;

public abstract class ExpressionTree
{
    internal ExpressionTree()
    {
    }
}
