/*
 * Holds a stored container token together with its entry tokens. Only code inside this assembly
 * can construct it.
 */
using LorreNor.GenericPlatform.PersistentStorage;

namespace LorreNor.DocumentFlow
{
	public sealed class PublishRequestDescription
	{
		internal PublishRequestDescription(StoredContainerToken containerToken, StoredEntryToken[] entryTokens)
		{
			this.ContainerToken = containerToken;
			this.EntryTokens = entryTokens;
		}

		public StoredContainerToken ContainerToken { get; }

		public StoredEntryToken[] EntryTokens { get; }
	}
}
