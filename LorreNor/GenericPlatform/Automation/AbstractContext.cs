/*
 * Empty abstract base for contexts, with only a protected constructor.
 */
namespace LorreNor.GenericPlatform.Automation
{
	public abstract class AbstractContext
	{
		protected AbstractContext()
		{
		}
	}
}
