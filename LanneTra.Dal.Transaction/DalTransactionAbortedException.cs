/*
 * Signals an aborted transaction, and handlers that catch DalTransactionException also catch it.
 */
using System;

namespace LanneTra.Dal.Transaction
{
	public class DalTransactionAbortedException : DalTransactionException
	{
		/// <summary>
		/// Uses a fixed Russian default message when no text is given.
		/// </summary>
		public DalTransactionAbortedException() : base("Транзакция прервана") { }

		public DalTransactionAbortedException(string message) : base(message) { }

		public DalTransactionAbortedException(string message, Exception innerException) : base(message, innerException) { }
	}
}
