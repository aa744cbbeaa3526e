using System;

namespace LorreNor.ProcessFlow
{
	/// <summary>
	/// Описывает общий токен операции, включающий в себя токен операции и рецепта.
	/// </summary>
	[Serializable]
	public struct OverallOperationToken
	{
		private readonly WorkProcessToken workProcessToken;
		private readonly OperationToken operationToken;

		/// <summary>
		/// Creates an new instance of <see cref="OverallOperationToken"/>.
		/// </summary>
		/// <param name="workProcessToken">Токен рецепта.</param>
		/// <param name="operationToken">Токен операции.</param>
		internal OverallOperationToken(WorkProcessToken workProcessToken, OperationToken operationToken)
		{
			// Neither token is checked here, and nothing checks that they belong together.
			// default(OverallOperationToken) holds two default tokens.
			this.workProcessToken = workProcessToken;
			this.operationToken = operationToken;
		}

		/// <summary>
		/// Gets токен рецепта.
		/// </summary>
		public WorkProcessToken WorkProcessToken
		{
			get { return this.workProcessToken; }
		}

		/// <summary>
		/// Gets токен операции.
		/// </summary>
		public OperationToken OperationToken
		{
			get { return this.operationToken; }
		}
	}
}
