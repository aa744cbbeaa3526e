using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описывает подпись прикрепляемого файла. Освобождается вместе с <see cref="AttachDefinition"/>.
	/// </summary>
	public sealed class SignatureDefinition : IDisposable
	{
		/// <summary>
		/// Подпись не держит ресурсов.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
