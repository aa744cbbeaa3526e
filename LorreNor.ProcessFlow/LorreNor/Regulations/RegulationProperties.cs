namespace LorreNor.Regulations
{
	/// <summary>
	/// Снимок свойств регламента или задачи регламента.
	/// </summary>
	[System.Serializable]
	public sealed class RegulationProperties
	{
	}
}
