/*
 * Provider run targets; Any (3) equals Server (1) OR Client (2).
 */
namespace LorreNor.DocumentFlow
{
	internal enum DocumentFlowProviderTargetMask
	{
		None = 0,
		Server = 1,
		Client = 2,
		Any = 3
	}
}
