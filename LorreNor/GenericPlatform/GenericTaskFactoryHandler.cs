/*
 * Base for handlers that may build a task factory for an object.
 */
namespace LorreNor.GenericPlatform
{
    internal abstract class GenericTaskFactoryHandler
    {
        /// <summary>
        /// The manager tries handlers in registration order, and the first true result is used.
        /// </summary>
        public abstract bool TryGetFactory(GenericTasksManager owner, object dispatcher, out AbstractTaskFactory factory);
    }
}
