namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Контракт провайдера вложений по умолчанию ("DummyAttachProvider").
	/// </summary>
	public interface IDummyAttachProvider : IAttachProvider
	{
	}
}
