/*
 * An empty IsolatedWorkItem subclass whose separate type identifies this work item.
 */
namespace LorreNor.GenericPlatform
{
	using LorreNor.Uc.Cab.Extension;


	internal sealed class GenericPlatformSandboxPublicWorkItem : IsolatedWorkItem
	{
	}
}
