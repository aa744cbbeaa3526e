/*
 * A serializable IExecuteModelOption that carries regulation tokens. The constructor rejects null
 * and keeps the given array itself.
 */
namespace LorreNor.ProcessFlow
{
	using System;
	using LorreNor.Regulations;

	[Serializable]
	internal class RegulationWorkProcessRelations : IExecuteModelOption
	{
		public RegulationToken[] RegulationTokens;

		public RegulationWorkProcessRelations(RegulationToken[] regulationTokens)
		{
			if (regulationTokens == null)
				throw new ArgumentNullException("regulationTokens");

			RegulationTokens = regulationTokens;
		}
	}
}
