/*
 * Base exception for transaction errors, from which the aborted and in-doubt exceptions derive.
 */
using System;

namespace LanneTra.Dal.Transaction
{
	public class DalTransactionException : Exception
	{
		/// <summary>
		/// Only this constructor supplies the Russian default message.
		/// </summary>
		public DalTransactionException() : base("Ошибка в транзакции") { }

		public DalTransactionException(string message) : base(message) { }

		public DalTransactionException(string message, Exception innerException) : base(message, innerException) { }
	}
}
