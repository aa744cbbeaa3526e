/*
 * Holds shell requests in a thread-safe FIFO that producers fill through AddRequest and a consumer
 * drains in batches through GetExecutionList. Each dequeued request is asked AwaitExecute: those
 * answering true go back to the tail once the batch is taken, and the rest are returned in dequeue
 * order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LorreNor.Uc.Infrastructure.Library.Services
{
    /// <summary>
    /// Сервис обработки доступа коммуникационной шины и интерфейса UIKernel к хранилищу коммуникационных запросов
    /// </summary>
    internal class ShellRequestsQueueService      
    {
        private readonly ConcurrentQueue<ShellRequest> requests = new ConcurrentQueue<ShellRequest>();
         
        public bool TerminateQueue { get; set; }

        public TaskScheduler UiScheduler { get; internal set; }
        public int UiThreadId { get; internal set; }

        public void AddRequest(ShellRequest request)
        {
            if (request == null) throw new ArgumentNullException("request");
            this.requests.Enqueue(request);
        }
        
        public IList<ShellRequest> GetExecutionList(int maxCount)
        {
            var result = new List<ShellRequest>(Math.Max(maxCount, 0));
            var awaitedRequests = new List<ShellRequest>(this.requests.Count);

            while (this.requests.TryDequeue(out var request))
            {
                if(request.AwaitExecute()) { awaitedRequests.Add(request); }
                else { result.Add(request); }
                // Held-back requests also use up the batch limit. A maxCount of zero or less never
                // becomes exactly zero after the decrement, so the whole queue is drained.
                maxCount--;
                if (maxCount == 0)
                {
                    break;
                }
            }
            // Re-enqueuing only after the loop keeps a held-back request from being dequeued again
            // within the same call.
            foreach (var awaitedRequest in awaitedRequests)
            {
                this.requests.Enqueue(awaitedRequest);
            }
            return result;
        }
    }
}
