/*
 * Signals a transaction whose outcome is uncertain, and handlers catching DalTransactionException
 * also catch it.
 */
using System;

namespace LanneTra.Dal.Transaction
{
	public class DalTransactionInDoubtException : DalTransactionException
	{
		/// <summary>
		/// The parameterless form falls back to a fixed Russian message.
		/// </summary>
		public DalTransactionInDoubtException() : base("Транзакция в неопределенном состоянии") { }

		public DalTransactionInDoubtException(string message) : base(message) { }

		public DalTransactionInDoubtException(string message, Exception innerException) : base(message, innerException) { }
	}
}
