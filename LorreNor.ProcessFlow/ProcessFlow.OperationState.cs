using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает состояние операции..
	/// </summary>
	[Serializable]
	public sealed class OperationState
	{
		/// <summary>
		/// Состояние операции.
		/// </summary>
		public DataContainer Data { get; internal set;
        }

		public OperationState()
		{
			// A new state always has a named container, and only internal code can replace it.
			Data = new DataContainer("OperationState");
		}
	}
}
