using System;

namespace LorreNor.DocumentFlow
{
	/// <summary>
	/// Описание статического фильтра документов провайдера.
	/// </summary>
	[Serializable]
	public sealed class StaticFilterDefinition
	{
	}
}
