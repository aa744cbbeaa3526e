/*
 * Gives derived controllers helpers that create child folders with an empty policy. The parent
 * must actually be a GenericUserTaskFolderInternal, or the cast throws InvalidCastException.
 */
namespace LorreNor.GenericPlatform
{
	public abstract class GenericUserTaskFoldersController : GenericUserTaskController
	{
		/// <summary>
		/// Order defaults to 0 in this overload.
		/// </summary>
		protected static GenericUserTaskFolder CreateFolder(GenericUserTaskFolder parentFolder, string displayName, string description)
			=> ((GenericUserTaskFolderInternal)parentFolder).CreateChildFolder(displayName, description, 0, GenericUserTaskPolicy.Empty);

		protected static GenericUserTaskFolder CreateFolder(GenericUserTaskFolder parentFolder, string displayName, string description, int order)
			=> ((GenericUserTaskFolderInternal)parentFolder).CreateChildFolder(displayName, description, order, GenericUserTaskPolicy.Empty);

		protected GenericUserTaskFoldersController()
		{ }
	}
}
