/*
 * Assembly-internal contract for marking an object as removed.
 */
namespace LorreNor.Shared
{
    internal interface IRemovable
    {
        void SetRemoved();
    }
}
