/*
 * Creates engine instances, optionally with a cancellation token, and takes them back through
 * ReleaseInstance.
 */
using System.Threading;

#nullable enable 

namespace LorreNor.Dal
{    
    public interface IDalEngineService
    {
        IDalEngineInstance CreateInstance();
        IDalEngineInstance CreateInstance(CancellationToken cancellationToken);

        void ReleaseInstance(IDalEngineInstance instance);
    }
}
