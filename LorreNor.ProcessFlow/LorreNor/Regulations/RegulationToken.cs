namespace LorreNor.Regulations
{
	/// <summary>
	/// Токен экземпляра регламента.
	/// </summary>
	[System.Serializable]
	public sealed class RegulationToken
	{
	}
}
