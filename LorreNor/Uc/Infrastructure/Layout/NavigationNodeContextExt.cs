using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Layout
{
	/// <summary>
	/// Collects extension methods to <see cref="NavigationNodeContext"/>.
	/// </summary>
	internal static class NavigationNodeContextExt
	{
		/// <summary>
		/// Retrieves the root parent node for the node in question.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns>The retrieved root parent node.</returns>
		public static NavigationNodeContext GetRootParent(this NavigationNodeContext node)
		{
			// A node without a parent is its own root. The loop assumes the parent chain ends in
			// null.
			NavigationNodeContext result = node;
			while (true)
			{
				NavigationNodeContext parent = result.Parent;
				if (parent == null) return result;
				result = parent;
			}
		}
	}
}
