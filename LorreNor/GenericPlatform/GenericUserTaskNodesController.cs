/*
 * Base for controllers that register task units: subclasses must implement RegisterUnits and may
 * override RefreshUnits, and the internal wrappers let the platform call these hooks with an
 * environment.
 */
namespace LorreNor.GenericPlatform
{
    public abstract class GenericUserTaskNodesController : GenericUserTaskController
    {
        protected abstract void RegisterUnits(GenericUserTaskRegisterEnvironment environment);

        internal virtual void RefreshUnits(GenericUserTaskRegisterEnvironment environment)
        {
        }

        internal void RegisterNodesInternal(GenericUserTaskRegisterEnvironment environment)
        {
            RegisterUnits(environment);
        }

        internal void RefreshUnitsInternal(GenericUserTaskRegisterEnvironment environment)
        {
            RefreshUnits(environment);
        }
    }
}
