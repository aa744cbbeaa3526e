namespace LorreNor.Shared
{
    /// <summary>
    /// Provides information about a named part.
    /// </summary>
	public interface INamedComposablePartMetadata
    {
        /// <summary>
        /// The name of a nested type.
        /// </summary>
		string Name { get; }
    }
}
