/*
 * Serves as the IAsyncResult for an attach download. Complete wraps the scope, the tokens and an
 * optional exception in a DownloadAttachesResult exposed through AsyncState, then sets the
 * completion flag and signals the manual-reset event that waiters block on.
 */
using System;
using System.Threading;

namespace LorreNor.DocumentFlow
{
	internal sealed class DownloadAttachesAsyncResult : IAsyncResult, IDisposable
	{
		private readonly SelectAttachesScope selectAttachesScope;
		private readonly AttachToken[] attachTokens;
		private readonly ManualResetEvent asyncWaitHandle;
		private int isCompleted;

		public DownloadAttachesAsyncResult(SelectAttachesScope selectAttachesScope, AttachToken[] attachTokens)
		{
			this.attachTokens = attachTokens;
			this.selectAttachesScope = selectAttachesScope;
			this.asyncWaitHandle = new ManualResetEvent(false);
		}

		internal void Complete(Exception exception = null)
		{
			// The result is stored before the flag and the event, so a caller that sees
			// IsCompleted or wakes on the handle finds AsyncState already set.
			this.AsyncState = new DownloadAttachesResult(this.selectAttachesScope, this.attachTokens, exception);
			Interlocked.Exchange(ref this.isCompleted, 1);
			this.asyncWaitHandle.Set();
		}

		public bool IsCompleted
		{
			// Comparing 1 with 1 never changes the field; it serves as an atomic read.
			get { return Interlocked.CompareExchange(ref this.isCompleted, 1, 1) == 1; }
		}

		public WaitHandle AsyncWaitHandle
		{
			get { return this.asyncWaitHandle; }
		}

		public object AsyncState { get; private set; }

		public bool CompletedSynchronously { get { return false; } }

		private void Dispose(bool disposing)
		{
			// The event is disposed on both paths, including when called from the finalizer.
			asyncWaitHandle.Dispose();
			if (disposing)
			{
			}
		}

		~DownloadAttachesAsyncResult()
		{
			Dispose(false);
		}


		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
