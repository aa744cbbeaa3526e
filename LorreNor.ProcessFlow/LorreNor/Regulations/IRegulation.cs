namespace LorreNor.Regulations
{
	/// <summary>
	/// Экземпляр регламента.
	/// </summary>
	public interface IRegulation
	{
	}
}
