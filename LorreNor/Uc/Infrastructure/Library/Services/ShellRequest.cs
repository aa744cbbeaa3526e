/*
 * Execute and AwaitExecute forward to protected virtual hooks; the base request does nothing when
 * executed and answers false, so the queue never holds it back.
 */
namespace LorreNor.Uc.Infrastructure.Library.Services
{
    internal class ShellRequest
    {
         public void Execute()
         {
             ExecuteInternal();
         }
        public bool AwaitExecute()
         {
             return AwaitExecuteInternal();
         }

        protected virtual void ExecuteInternal()
        {            
        }
        protected virtual bool AwaitExecuteInternal()
        {
            return false;
        }
    }
}
