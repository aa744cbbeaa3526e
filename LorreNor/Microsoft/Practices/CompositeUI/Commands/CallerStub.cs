/*
 * Do-nothing IHandlerCaller whose start and finish calls return 0. HandlerProxy substitutes the
 * shared Empty instance when no caller is given.
 */
namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>
    /// Заглушка вызовщика.
    /// </summary>
    internal class CallerStub : IHandlerCaller
    {
        public static readonly IHandlerCaller Empty = new CallerStub();

        public int StartNextExecution()
        {
            return 0;
        }

        public int FinishExecution()
        {
            return 0;
        }
    }
}
