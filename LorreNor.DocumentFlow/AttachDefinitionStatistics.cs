/*
 * Counts attachment definitions by outcome: total, successes, errors and conflicts.
 */
namespace LorreNor.DocumentFlow
{
	public sealed class AttachDefinitionStatistics
	{
		public int ErrorCount { get; set; }
		public int SuccessCount { get; set; }
		public int TotalCount { get; set; }
		public int ConflictCount { get; set; }
	}
}
