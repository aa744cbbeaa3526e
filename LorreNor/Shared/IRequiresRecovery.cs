namespace LorreNor.Shared
{
	/// <summary>
	/// Defines a contract for objects that support operation recovery.
	/// </summary>
	public interface IRequiresRecovery
	{
		/// <summary>
		/// Performs operation recovery on this object.
		/// </summary>
		void Recover();
	}
}
