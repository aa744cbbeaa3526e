/*
 * Hands out consecutive ids from zero, one per GetNextId call.
 */
namespace LanneTra.Configuration.Inventory
{
    internal sealed class IdCounter
    {
        private int id;

        public int GetNextId() => id++;
    }
}
