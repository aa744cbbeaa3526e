using System.Diagnostics;

namespace LanneTra.Configuration
{
	/// <summary>
	///     Элемент, описывающий блок конфигурации.
	/// </summary>
	internal sealed class ConfigurationBlock : ConfigurationElement
	{
		/// <summary>
		/// The scope is stored as given; null is not rejected here.
		/// </summary>
		private readonly BlockScope scope;
		private readonly string path;
		private readonly string relative;

		/// <summary>
		///     Создание элемента.
		/// </summary>
		/// <param name="scope">Область, которую представляет данный блок конфигурации.</param>
		/// <param name="attributes">Атрибуты, описывающие блок конфигурации.</param>
		internal ConfigurationBlock(BlockScope scope, ConfigurationAllAttributes attributes)
		{
			this.scope = scope;
			// A missing attribute leaves the field null, so path and relative may both be null.
			attributes.TryGetByFullName("path", out path);
			attributes.TryGetByFullName("relative", out relative);
		}

		/// <summary>
		///     Область, которую представляет данный блок конфигурации.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public BlockScope Scope => scope;
	}
}
