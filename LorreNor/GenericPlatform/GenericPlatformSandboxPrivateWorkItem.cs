/*
 * Adds no members to IsolatedWorkItem; only its distinct type matters.
 */
namespace LorreNor.GenericPlatform
{
	using LorreNor.Uc.Cab.Extension;


	internal sealed class GenericPlatformSandboxPrivateWorkItem : IsolatedWorkItem
	{
	}
}
